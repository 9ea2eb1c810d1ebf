/*
 * Delegate that receives an old and a new Parameter and returns an object.
 */
namespace Obratia.Soa.Vocabulary
{
    public delegate object ParameterResolverHandlerType(Parameter oldParameter, Parameter newParameter);
}
