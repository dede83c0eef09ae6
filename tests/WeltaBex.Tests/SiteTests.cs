/*
 * Checks reading and updating outlets on the sample database, which SampleData restores before
 * each test.
 */
using System.Collections.Generic;
using System.Linq;
using WeltaBex.Models.Objects;
using WeltaBex.Models.Services.SiteRetrieve.Impl;
using WeltaBex.Models.Services.UpdateSite.Impl;
using Xunit;

namespace WeltaBex.Tests
{
    public class SiteTests : SampleData
    {
        private readonly SiteRetrieveService _retrieve = new SiteRetrieveService();

        /// <summary>
        /// Renders every outlet as number:level sorted by number, e.g. "1:2,2:1,3:2", so one string
        /// compares the whole table.
        /// </summary>
        private string Levels() => string.Join(",", _retrieve.ReadSites().OrderBy(s => s.Number).Select(s => $"{s.Number}:{s.VatLevel}"));

        [Fact]
        public void ReadSitesSelectsTheStoredSelection()
        {
            // selectedSites is static, so this value stays for later tests in the same run.
            Site.selectedSites = new List<int> {2};
            var selected = _retrieve.ReadSites().Where(s => s.IsSelected).Select(s => s.Number);
            Assert.Equal(new[] {2}, selected);
        }

        [Fact]
        public void UpdateSitesMovesOnlyTheListedOutlets()
        {
            var update = new UpdateSiteVatLevelService();
            // Outlets 1 and 3 move to level 2 while outlet 2 keeps 1; the empty list afterwards
            // must change nothing.
            update.UpdateSites(new List<int> {1, 3}, 2);
            Assert.Equal("1:2,2:1,3:2", Levels());

            update.UpdateSites(new List<int>(), 1);
            Assert.Equal("1:2,2:1,3:2", Levels());
        }
    }
}
