namespace Obratia.Soa.Vocabulary
{
    using System;

    /// <summary>
    /// This delegate is called during Cloud preparation when all Parameters have been resolved.
    /// </summary>
    /// <param name="nickname">Item nickname</param>
    /// <param name="name">Item name</param>
    /// <param name="subfolderName">The Guid+DateTime subfolder name</param>
    /// <returns>A uri formatted for the cloud where this item is to be outputted</returns>
    public delegate Uri GenerateCloudReferenceOutputType(string nickname, string name, string subfolderName);
}
