/*
 * Delegate taking an old Parameter and a Collection by ref; it may replace the caller's collection
 * and returns a bool.
 */
namespace Obratia.Soa.Vocabulary
{
    public delegate bool CollectionResolverHandlerType(Parameter oldParameter, ref Collection currentCollection);
}
