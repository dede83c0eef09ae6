using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WeltaBex.Models.Helper;
using WeltaBex.Models.Objects;
using WeltaBex.Models.Services.SiteRetrieve;
using WeltaBex.Models.Services.SiteRetrieve.Impl;
using WeltaBex.Models.Services.UpdateSite;
using WeltaBex.Models.Services.UpdateSite.Impl;

namespace WeltaBex.Models.Services.Timer.Impl
{
    /// <summary>
    /// Switches the listed outlets to their other VAT level at a set moment and mails the result.
    /// Only one timer waits at a time: a later SetTimer cancels the one still waiting.
    /// </summary>
    public class TimerUpdateService : ITimerUpdateService
    {
        private readonly ISiteRetrieveService _siteRetrieveService = new SiteRetrieveService();
        private readonly IUpdateSiteVatLevelService _updateSiteVatLevelService = new UpdateSiteVatLevelService();
        private CancellationTokenSource _waiting;

        public async Task<bool> SetTimer(DateTime moment, List<int> sites, string email)
        {
            _waiting?.Cancel();
            var waiting = new CancellationTokenSource();
            _waiting = waiting;
            try
            {
                // One Task.Delay waits at most int.MaxValue milliseconds (about 24 days), so a
                // later moment is waited for in steps.
                TimeSpan rest;
                while ((rest = moment - DateTime.Now) > TimeSpan.Zero)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(Math.Min(rest.TotalMilliseconds, int.MaxValue)), waiting.Token);
                }
            }
            catch (TaskCanceledException)
            {
                return false;
            }

            int OtherLevel(Site site) => site.VatLevel == 1 ? 2 : 1;
            var switched = _siteRetrieveService.ReadSites().Where(s => sites.Contains(s.Number)).ToList();
            foreach (var level in switched.GroupBy(OtherLevel))
            {
                _updateSiteVatLevelService.UpdateSites(level.Select(s => s.Number).ToList(), level.Key);
            }

            var org = DbHelper.GetOrgObj();
            var message = $"<p>Organisation {org.Id}: {org.Street}, {org.ZipCode} {org.Town}</p>" +
                          "<p>Die Mehrwertsteuerstufe folgender Filialen wurde umgestellt:</p><ul>" +
                          string.Concat(switched.Select(s => $"<li>{s.Number} {s.Name}: Stufe {s.VatLevel} auf {OtherLevel(s)}</li>")) +
                          "</ul>";
            await SendEmail.SendUpdateSuccesfull(email, "WeltaBex: Umstellung der Mehrwertsteuerstufe erfolgreich", message);
            return true;
        }
    }
}
