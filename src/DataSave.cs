/*
 * Declares the DataSave namespace with an empty internal marker class.
 */
namespace DataSave
{
    internal static class DataSaveNamespace { }
}
