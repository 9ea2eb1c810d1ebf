/*
 * The requirement flag is settable, but whether it is satisfied is read-only.
 */
namespace Obratia.Soa.Vocabulary
{
    public interface IRequired
    {
        bool IsRequired { get; set; }

        bool RequirementSatisfied { get; }
    }
}
