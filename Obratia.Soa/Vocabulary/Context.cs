using System;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// The conditions known when services are evaluated and tokens are resolved, with the switches
    /// that let open-workflow and cloud-burst conditions pass.
    /// </summary>
    public class Context
    {
        private ConditionList conditions = new ConditionList();

        public ConditionList Conditions
        {
            get { return conditions; }
            set { conditions = value; }
        }

        public bool OverrideOpenWorkflow { get; set; }

        public bool OverrideCloudBurst { get; set; }
    }

    /// <summary>
    /// Gives the text of a variable that the token parser meets.
    /// </summary>
    public delegate string CustomVariablehandlerType(Condition condition);

    /// <summary>
    /// Gives the text of a token that the token parser meets.
    /// </summary>
    public delegate string TokenParserCallbackType(Tokens.Token token);

    /// <summary>
    /// Finds the condition that a bound value names.
    /// </summary>
    public interface IConditionRepository
    {
        Condition Lookup(Guid identifier);
    }

    /// <summary>
    /// The domain services an action may use to fill in its defaults.
    /// </summary>
    public interface IDomainUtilities
    {
    }
}
