/*
 * Returns VAT rows as a list of Vat objects.
 */
using System.Collections.Generic;
using WeltaBex.Models.Objects;

namespace WeltaBex.Models.Services.VatRetrieve
{
    public interface IVatRetrieveService
    {
        List<Vat> ReadVats();
    }
}
