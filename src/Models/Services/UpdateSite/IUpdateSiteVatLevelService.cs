/*
 * Applies newLevel to the sites with the given numbers.
 */
using System.Collections.Generic;

namespace WeltaBex.Models.Services.UpdateSite
{
    public interface IUpdateSiteVatLevelService
    {
        void UpdateSites(List<int> siteNumbers, int newLevel);
    }
}
