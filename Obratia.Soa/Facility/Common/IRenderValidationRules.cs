namespace Obratia.Soa.Facility.Common.VantageInterfaces
{
    /// <summary>
    /// Checks that a render definition can run in the cloud.
    /// </summary>
    public interface IRenderValidationRules
    {
        bool AdditionalValidationRulesPresent();

        bool ValidateCloud(string definition, out string message);
    }
}
