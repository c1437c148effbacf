/*
 * Internal enum of five conditions: array, object, not-a-property, property, value.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

}
