/*
 * Declares small LitJson types: a condition enum, exporter and importer delegates in object-typed
 * internal and generic public forms, reflected member metadata, and a wrapper factory delegate.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal enum Condition
    {
        InArray = 0,
        InObject = 1,
        NotAProperty = 2,
        Property = 3,
        Value = 4
    }

    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        /// <summary>
        /// MemberInfo covers both fields and properties, so this flag records which kind Info
        /// holds.
        /// </summary>
        public bool IsField;
        public Type Type;
    }

    public delegate IJsonWrapper WrapperFactory();
}
