/*
 * Exposes one parameterless method for creating VAT entries.
 */
namespace WeltaBex.Models.Services.VatCreate
{
    public interface IVatCreationService
    {
        void CreateVats();
    }
}
