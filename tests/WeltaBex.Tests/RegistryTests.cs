/*
 * Writes one timer entry to the registry and checks that loading gives back its outlets, tick,
 * mail address and moment.
 */
using System;
using System.Collections.Generic;
using WeltaBex.Models.Objects;
using WeltaBex.ViewModels;
using Xunit;

namespace WeltaBex.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void WrittenListIsLoadedBack()
        {
            var registry = new RegistryViewModel();
            var moment = new DateTime(2026, 12, 31, 23, 30, 0);
            Assert.True(registry.WriteListToRegistry(new List<RegistryCollectionItem>
            {
                new RegistryCollectionItem {ListSite = new List<int> {3, 7}, TimerSelected = true, Email = "chef@example.org", Moment = moment}
            }));

            // Assert.Single demands exactly one loaded entry, so the test passes only if writing
            // replaces the list stored before.
            var item = Assert.Single(registry.LoadRegValue());
            Assert.Equal(new List<int> {3, 7}, item.ListSite);
            Assert.True(item.TimerSelected);
            Assert.Equal("chef@example.org", item.Email);
            Assert.Equal(moment, item.Moment);
        }
    }
}
