/*
 * Walks a 19 to 16 percent conversion on the sample data: create the missing rates, then move
 * every reference from 19% to 16%.
 */
using System.Linq;
using WeltaBex.Models.Services.UpdateVatReferences.Impl;
using WeltaBex.Models.Services.VatCreate.Impl;
using WeltaBex.Models.Services.VatRetrieve.Impl;
using Xunit;

namespace WeltaBex.Tests
{
    public class VatTests : SampleData
    {
        private readonly VatRetrieveService _retrieve = new VatRetrieveService();

        [Fact]
        public void ConvertingFrom19To16CreatesOnlyTheMissingRatesAndMovesTheReferences()
        {
            var before = _retrieve.ReadVats();
            // Each string is label:prices:finances; the sample starts with only 7% and 19%.
            Assert.Equal(new[] {"7%:2:1", "19%:1:2"}, before.Select(v => $"{v.Label}:{v.CountPrice}:{v.CountFinance}"));
            // DecFactor turns the stored factor back into a percentage, 19_000_000 into 19.
            Assert.Equal(19m, before.Single(v => v.Factor == 19_000_000).DecFactor);

            new VatCreationService().CreateVats();
            var created = _retrieve.ReadVats();
            Assert.Equal(new[] {"5%:0:0", "7%:2:1", "16%:0:0", "19%:1:2"}, created.Select(v => $"{v.Label}:{v.CountPrice}:{v.CountFinance}"));
            // The existing rates keep their ids, so CreateVats only inserts rows.
            Assert.Equal(before.Select(v => v.Id), created.Where(v => v.Factor == 7_000_000 || v.Factor == 19_000_000).Select(v => v.Id));

            new UpdateVatReferencesService().UpdateVats(created.Single(v => v.Factor == 16_000_000).Id, created.Single(v => v.Factor == 19_000_000).Id);
            // 19% remains as a rate with no references; UpdateVats does not delete it.
            Assert.Equal(new[] {"5%:0:0", "7%:2:1", "16%:1:2", "19%:0:0"}, _retrieve.ReadVats().Select(v => $"{v.Label}:{v.CountPrice}:{v.CountFinance}"));
        }
    }
}
