/*
 * Stores a user profile as a sqlite-net row and converts between stored integers, the MemberType
 * enum and English display names. getType turns a raw number into a MemberType, and getTypeName
 * turns a MemberType into text. Together they map 0 to Family, 1 to Student, 2 to Teacher, 3 to
 * Staff and 4 to Admin.
 */
using System;

namespace torderex.edu.lb
{
    public class UserProfile
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int AutoId { get; set; } 
        [SQLite.MaxLength(80)]
        public string Name { get; set; } 
        [SQLite.MaxLength(80)]
        public string Email { get; set; } 
        [SQLite.MaxLength(80)]
        public string Phone { get; set; } 
        public MemberType Type { get; set; } 
        public int MemberId { get; set; }
        public DateTime DateCreated { get; set; }

        [SQLite.MaxLength(80)]
        public string AccountName { get; set; }
        [SQLite.MaxLength(80)]
        public string AccountEmail { get; set; }
        [SQLite.MaxLength(80)]
        public string AccountPhone { get; set; }
       
        public static  MemberType getType(int type)
        {
            // Family is both the result for 0 and the fallback. Any number outside 0–4, such as 7
            // or -1, matches no case and returns Family.
            MemberType memtype = MemberType.Family;
            switch (type)
            {
                case 0:
                    memtype = MemberType.Family;
                    break;
                case 1:
                    memtype = MemberType.Student;
                    break;
                case 2:
                    memtype = MemberType.Teacher;
                    break;
                case 3:
                    memtype = MemberType.Staff;
                    break;
                 case 4:
                        memtype = MemberType.Admin;
                break;
            }
            return memtype;
        }

        /// <summary>
        /// Inverse of getType for the five named values; for example, getTypeName(getType(2)) gives
        /// "Teacher".
        /// </summary>
        public static string getTypeName(MemberType type)
        {
            // Starts empty, so an enum value outside the five handled cases, such as
            // (MemberType)9, returns an empty string.
            string userType = "";

            switch (type)
            {
                case MemberType.Family:
                    userType = "Family";
                    break;
                case MemberType.Student:
                    userType = "Student";
                    break;
                case MemberType.Teacher:
                    userType = "Teacher";
                    break;
                case MemberType.Staff:
                    userType = "Staff";
                    break;
                case MemberType.Admin:
                    userType = "Admin";
                    break;
            }

            return userType;
        }
    }
}
