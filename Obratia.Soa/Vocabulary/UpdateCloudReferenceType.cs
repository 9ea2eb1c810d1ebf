namespace Obratia.Soa.Vocabulary
{
    using System;

    /// <summary>
    /// Cloud-type Parameter values have to conform to the @VantageUrlStandard.
    /// The domain and path parts of the URL depends on the cloud service type.
    /// If this Parameter already has a Value and the user subsequently browses to a different
    ///  service or folder, then the original URL needs to be updated to gain authentication
    ///  with the service or an error may ensue.
    /// This type is the one used with the Control to perform this insertion.
    /// </summary>
    /// <param name="nickname">Item nickname</param>
    /// <param name="originalLocation">The original location string</param>
    /// <param name="subfolderName">The Guid+DateTime folder name</param>
    /// <returns>A uri formatted for the cloud where this item is to be outputted</returns>
    public delegate Uri UpdateCloudReferenceType(string nickname, Uri originalLocation, string subfolderName);
}
