namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// IParameterInteractionController is the interface implemented
    /// by a control that reacts to changes in a node's parameters.
    /// This interface identifies such a control.
    /// </summary>
    public interface IParameterInteractionController
    {
        /// <summary>
        /// Initialize the control to enable it to begin reacting to
        /// events.
        /// </summary>
        /// <param name="collection">A vocabulary Collection containing
        /// the parameter interactions that the control should be aware
        /// of.
        /// </param>
        /// <param name="parameterInteraction">The
        /// ParameterInteractionTemplate representing the control
        /// itself.</param>
        void Initialize(Collection collection, ParameterInteractionTemplate parameterInteraction);

        /// <summary>
        /// Perform cleanup, preparing the control for being disposed.
        /// </summary>
        void Cleanup();

        /// <summary>
        /// Used to create the ParameterInteractionTemplate for the
        /// control.
        /// </summary>
        ParameterInteractionTemplate CreateParameterInteraction();
    }
}
