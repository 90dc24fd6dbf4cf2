/*
 * Checks a parent's Fees tab: each child's totals for a year, the class-fee and payment detail
 * sheets, and the message for a parent with no fees.
 */
using Xunit;

namespace Tests.App
{
    public class FeesTests
    {
        [Fact]
        public void Fees_ShowsEachChildsYearAndTotals()
        {
            using (var session = new Session())
            {
                session.LogIn("nadia", "nadia123");
                var screen = session.Do("tab Fees");
                // Remaining is total minus paid: 3,800 − 2,500 = 1,300 carries the (red) mark
                // here, while 3,400 − 3,400 = 0 does not.
                Assert.Contains("Adam Sami Karim\n2026-2027\nTotal Payments:\n$3,800.00\nTotal Paid Payments:\n$2,500.00\nRemaining Amount:\n$1,300.00 (red)", screen);
                Assert.Contains("Yara Sami Karim\n2026-2027\nTotal Payments:\n$3,400.00\nTotal Paid Payments:\n$3,400.00\nRemaining Amount:\n$0.00\n", screen);
                Assert.DoesNotContain("No Fees Added", screen);
            }
        }

        [Fact]
        public void ClassFeesAndPayments_ShowTheChildsFeeLinesAndPayments()
        {
            using (var session = new Session())
            {
                session.LogIn("nadia", "nadia123");
                session.Do("tab Fees");
                var classFees = session.Do("tap Details #2");
                // The fee lines add up to the total, 3,000 + 250 + 150 = 3,400; ☓ closes this
                // sheet before the payments sheet opens.
                Assert.Contains("Adam Sami Karim\nTuition\n$3,000.00\nBooks\n$250.00\nActivities\n$150.00\nTotal\n$3,400.00", classFees);
                session.Do("tap ☓");
                var payments = session.Do("tap Details");
                // Each \S+ matches one non-blank field; 1,500 and 1,000 paid make up 2,500.
                Assert.Matches("Adam Sami Karim\n\\$1,500.00\n\\S+\nPaid\n\\S+\n\\$1,000.00\n\\S+\nPaid\n\\S+\n\\$1,300.00\n\\S+\nNot Paid$", payments);
            }
        }

        [Fact]
        public void ParentWithNoFees_SeesNoFeesAdded()
        {
            using (var session = new Session())
            {
                session.LogIn("karim", "karim123");
                Assert.EndsWith("No Fees Added", session.Do("tab Fees"));
            }
        }
    }
}
