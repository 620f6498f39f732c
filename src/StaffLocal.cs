/*
 * A sqlite-net table row for one staff member, holding contact details, image fields, a creation
 * date, and position and category names in three variants, two of them suffixed Fr and Ar.
 */
using Newtonsoft.Json.Linq;
using SQLite;
using System;
namespace torderex.edu.lb
{
	public class StaffLocal
	{
		/// <summary>
		/// SQLite assigns this on insert. It is separate from Staffid, which has no key or unique
		/// attribute, so two rows may share a Staffid.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int AutoId
		{
			get;
			set;
		}

		public int Staffid
		{
			get;
			set;
		}

		public string Staffname
		{
			get;
			set;
		}

		public string Staffphone
		{
			get;
			set;
		}

		public string Staffemail
		{
			get;
			set;
		}

		public string Image
		{
			get;
			set;
		}

		public string Imagelink
		{
			get;
			set;
		}

		public DateTime Datecreated
		{
			get;
			set;
		}

		public int Categoryid
		{
			get;
			set;
		}

		public string Staffposition
		{
			get;
			set;
		}

		public string StaffpositionFr
		{
			get;
			set;
		}

		public string StaffpositionAr
		{
			get;
			set;
		}

		public string Staffcode
		{
			get;
			set;
		}

		public string Categoryname
		{
			get;
			set;
		}

		public string CategorynameAr
		{
			get;
			set;
		}

		public string CategorynameFr
		{
			get;
			set;
		}

		public StaffLocal()
		{
		}
	}
}
