/*
 * Read-only contract exposing an item type string and five Parameter objects, one per
 * process-existing setting, including its period and unit.
 */
namespace Obratia.Soa.Vocabulary
{
    public interface IProcessExistingOptionsWorkflow
    {
        string ItemsType { get; }

        Parameter ProcessExisting { get; }

        Parameter ProcessExistingSinceDeactivation { get; }

        Parameter LimitProcessExisting { get; }

        Parameter ProcessExistingPeriod { get; }

        Parameter ProcessExistingUnit { get; }
    }
}
