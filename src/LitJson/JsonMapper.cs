/*
 * Holds member metadata for mapping, plus delegate shapes for typed and untyped importers and
 * exporters and a factory returning an IJsonWrapper.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }

    public delegate TValue             ImporterFunc<TJson, TValue> (TJson input);
    /// <summary>
    /// The untyped forms take and return object, so one delegate type can hold a converter for any
    /// type.
    /// </summary>
    internal delegate object           ImporterFunc                (object input);
    
    public delegate void               ExporterFunc<T>             (T obj, JsonWriter writer);
    internal delegate void             ExporterFunc                (object obj, JsonWriter writer);
    
    public delegate IJsonWrapper       WrapperFactory              ();
}
