/*
 * Takes a new and an old VAT id for updating references.
 */
namespace WeltaBex.Models.Services.UpdateVatReferences
{
    public interface IUpdateVatReferencesService
    {
        void UpdateVats(int newId, int oldId);
    }
}
