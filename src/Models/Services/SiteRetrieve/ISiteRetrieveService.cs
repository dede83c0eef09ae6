/*
 * Loads the current organization's sites as Site objects.
 */
using System.Collections.Generic;
using WeltaBex.Models.Objects;

namespace WeltaBex.Models.Services.SiteRetrieve
{
    public interface ISiteRetrieveService
    {
        List<Site> ReadSites();
    }
}
