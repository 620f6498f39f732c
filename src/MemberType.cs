/*
 * Lists the five member roles, valued 0 (Family) to 4 (Admin).
 */
namespace torderex.edu.lb
{
    public enum MemberType
    {
        Family,
        Student,
        Teacher ,
        Staff,
        Admin
    }
}
