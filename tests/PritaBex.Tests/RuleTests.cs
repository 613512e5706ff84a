/*
 * Checks rules that do not depend on a format: malformed command lines, the page-range to
 * pages-to-delete computation, refusal of the licence check, and the trial limit of one page.
 */
using Xunit;

namespace PritaBex.Tests
{
    public class RuleTests
    {
        [Theory]
        [InlineData()]
        [InlineData("x")]
        [InlineData("30", "out.pdf", "in.pdf", "1-1")]
        [InlineData("24", "in.pdf", "out.pdf")]
        public void CommandErrorsGiveMinusThree(params string[] args)
        {
            Assert.Equal(AsposeHelper.QY_COMMAND_ERROR, Cli.Run(args));
        }

        [Fact]
        public void PagesOutsideTheRangeAreDeleted()
        {
            // For a range 2-3 of 5 pages, the pages to delete are numbered from 1: 1, 4 and 5; all
            // deletes none.
            Assert.Equal(new[] { 1, 4, 5 }, Common.GetPageIndexToDelete("2-3", 5));
            Assert.Empty(Common.GetPageIndexToDelete("all", 5));
        }

        [Fact]
        public void LicenceIsRefused()
        {
            Assert.Equal(AsposeHelper.QY_ASPOSEVER_ERR, Common.AuthAsposeID(AsposeModule.EN_ASMD_TOTAL));
        }

        [Fact]
        public void TrialConvertsOnlyTheFirstPage()
        {
            // Without VIP, the range 2-3 still yields only page one.
            Assert.Equal(0, Cli.Run("24", Cli.Pdf3.Value, Cli.At("trial.pdf"), "2-3"));
            Assert.Contains("Page one", Assert.Single(Cli.Pages(Cli.At("trial.pdf"))));
        }
    }
}
