/*
 * A staff member's contact details, login password, device ID, address and image path. It also
 * holds the staff-class links that tie the staff member to classes and subjects.
 */
using System.Collections.Generic;

namespace elvenex.Models
{
    public class Staff
    {

        public int Id { get; set; }

        public string Password { get; set; }

        public string Mobiles { get; set; }

        public string LandLines { get; set; }


        public string Email { get; set; }


        public string FName { get; set; }


        public string LName { get; set; }


        public string Dmobile { get; set; }

        public string DeviceId { get; set; }

        public string Address { get; set; }  

        public string ImagePath { get; set; }
        public virtual ICollection<StaffClass> StaffGrades { get; set; }
    }
}
