/*
 * Groups a list of assignments under a single date.
 */
using elvenex.Models;
using System;
using System.Collections.Generic;


namespace elvenex.Models
{
    public class AssignmentContainer
    {
        public DateTime Date { get; set; }
        public List<Assignment> Data { get; set; }
    }
}
