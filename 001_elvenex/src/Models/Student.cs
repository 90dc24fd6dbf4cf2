/*
 * A student's login, personal, contact and device details, with the grade the student belongs to
 * and its section.
 */
using System;

namespace elvenex.Models
{
	public class Student
	{
		public int Id { get; set; }

		public string UserName { get; set; }

		public string Password { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }
        /// <summary>
        /// Joins first, father's and last names with single spaces. A null part becomes empty, so
        /// with no father name there are two spaces between the first and last names.
        /// </summary>
        public string FullName
        {
            get
            {
                return FirstName + " " + FatherName + " " + LastName;
            }
        }

		public string FatherName { get; set; }

		public string Mobiles { get; set; }
	
		public string LandLines { get; set; }

		public string Address { get; set; }

		public string City { get; set; }

		public string Email { get; set; }

        public int? GradeId { get; set; }

        public virtual Class Grades { get; set; }

		public string DMobiles { get; set; }
	
		public string DEmail { get; set; }
	
		public string Gender { get; set; }
	
		public string DeviceID { get; set; }
	
		public string Devicetype { get; set; }

		/// <summary>
		/// This section string is held separately from GradeId and Grades.
		/// </summary>
		public string gradeSection { get; set; }

		public DateTime? DOB { get; set; }
	
		public string BirthPlace { get; set; }
	
		public string ImagePath { get; set; }
	
		public string BloodType { get; set; }
	
		public string Remarks { get; set; }

	}
}
