/*
 * Takes a moment, site numbers and an email, and asynchronously reports success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WeltaBex.Models.Services.Timer
{
    public interface ITimerUpdateService
    {
        Task<bool> SetTimer(DateTime moment, List<int> sites, string email);
    }
}
