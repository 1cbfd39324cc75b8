/*
 * Declares attribute classes and one generic value holder for the behaviour-tree types. None of
 * these constructors stores its arguments, so at run time only the presence of an attribute on a
 * member can be read, not the values passed to it. The three list attributes and PopupValues<T> do
 * hold data in public fields. No AttributeUsage is applied, so each attribute uses the C#
 * defaults: allowed on any target, at most once per target, and inherited by derived classes.
 */
using System;

namespace NPBehave
{

    public class CustomLabel: Attribute
    {
        public CustomLabel(string label) {}
    }
    
    public class SliderAttribute : Attribute
    {
        public SliderAttribute(float min, float max) {}
    }

    public class ChangeTriggerAttribute : Attribute
    {
        public string Method { get; private set; }
        public ChangeTriggerAttribute(string method) {}
    }

    public class PopupAttribute : Attribute
    {
        public PopupAttribute(string[] values, string[] options = null) {}
        public PopupAttribute(int[] values, string[] options = null) {}
        public PopupAttribute(float[] values, string[] options = null) {}
        /// <summary>
        /// Here the popup's values come from a string source instead of an inline array, and
        /// isNotEnum defaults to true.
        /// </summary>
        public PopupAttribute(string valuesSource, bool isNotEnum = true) {}
    }

    public class ConditionalAttribute : Attribute
    {
        /// <summary>
        /// The overloads pair a value source with a test type for ints, floats, strings, bools,
        /// enum values held as ints, and objects; the bool and object forms take no comparison
        /// value.
        /// </summary>
        public ConditionalAttribute(string valueSource, int intValue, NumberTest test) {}
        public ConditionalAttribute(string valueSource, float floatValue, NumberTest test) {}
        public ConditionalAttribute(string valueSource, string stringValue, StringTest test) {}
        public ConditionalAttribute(string valueSource, BoolTest test) {}
        public ConditionalAttribute(string valueSource, int valueAsInt, EnumTest test) {}
        public ConditionalAttribute(string valueSource, ObjectTest test) {}
    }

    public class SharedValueReferenceAttribute : Attribute
    {
        public SharedValueReferenceAttribute(string label = null) {}
    }

    public class SerializeReference : Attribute
    {
    }

    /// <summary>
    /// Values and Options are separate lists with no code linking their lengths, and both stay null
    /// until assigned.
    /// </summary>
    public class PopupValues<T>
    {
        public System.Collections.Generic.List<T> Values;
        public System.Collections.Generic.List<string> Options;
    }

    public class GroupAttribute : Attribute
    {
        public GroupAttribute(string name, int drawOrder = 0) {}
    }
    
    public class SerializeListAttribute : Attribute
    {
        public string EmptyLabel;
        public string CustomLabel;
        /// <summary>
        /// AllowDerived starts as true, unlike the two string fields, which start as null.
        /// </summary>
        public bool AllowDerived = true;
    }

    
    public class CustomSerializeListAttribute : Attribute
    {
        public string EmptyLabel;
        public string CustomLabel;
        public bool AllowDerived = true;
    }

    /// <summary>
    /// Unlike the two list attributes above, this one has no AllowDerived field.
    /// </summary>
    public class SerializeFieldListAttribute : Attribute
    {
        public string EmptyLabel;
        public string CustomLabel;
    }

    public class ReferenceAttribute : Attribute
    {
    }

    public class EnumButtons : Attribute
    {
    }

}
