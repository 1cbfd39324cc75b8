/*
 * Reads, writes and invokes members by name through reflection, with MatchMode flags that narrow
 * the search or loosen how arguments match parameters. Field, property and method lookups start at
 * a given or runtime type and walk up the base-type chain unless NoRecurse is set. Method calls go
 * through several fallbacks in turn: an exact-signature lookup, then the pluggable
 * ExtensionMethodGetter, then a scan of same-named public methods using MatchMethod's
 * implicit-conversion and enum-conversion rules. Helpers at the end find nested subclasses of a
 * given base type and create instances of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace ETModel
{
    public static class Reflection
    {
        /// <summary>
        /// Optional hook used by Invoke after the exact lookup fails and NoExtension is not set; it
        /// gets the type, target, method name, arguments and mode, and returns a static method
        /// whose first parameter takes the target, or null.
        /// </summary>
        public static Func<Type, object, string, object[], MatchMode, MethodInfo> ExtensionMethodGetter = null;

        public static readonly BindingFlags BindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        public static readonly BindingFlags BindingPublicInvoker = BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod;

        /// <summary>
        /// Turns the restrictive MatchMode bits into lookup flags: Instance and Public are always
        /// included, NonPublic unless NoPrivate, Static unless NoStatic, so MatchMode.None searches
        /// all four.
        /// </summary>
        private static BindingFlags GetBindingFlags(MatchMode mode)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            if (No(mode, MatchMode.NoPrivate)) flags |= BindingFlags.NonPublic;
            if (No(mode, MatchMode.NoStatic)) flags |= BindingFlags.Static;
            return flags;
        }

        private static bool Is(this MatchMode mode, MatchMode target)
        {
            return (mode & target) != 0;
        }

        private static bool No(this MatchMode mode, MatchMode target)
        {
            return (mode & target) == 0;
        }

        /// <summary>
        /// The four low bits limit where members are searched; _Implict and _Convert only change
        /// how MatchMethod compares arguments with parameters.
        /// </summary>
        [Flags]
        public enum MatchMode
        {
            None = 0,
            NoRecurse = 1,
            NoPrivate = 1 << 1,
            NoStatic = 1 << 2,
            NoExtension = 1 << 3,
            _Implict = 1 << 4,
            _Convert = 1 << 5,

            ParamImplict = _Implict,
            /// <summary>
            /// ParamConvert includes the implicit bit, so enum conversion is always tried on top of
            /// implicit matching, never instead of it.
            /// </summary>
            ParamConvert = _Implict | _Convert
        }




        #region Getter & Setter


        /// <summary>
        /// A null type means obj's runtime type, so obj may be null only when type is given, as for
        /// static fields. The loop climbs BaseType because reflection does not return private
        /// fields declared on base classes, even with NonPublic. It returns the first match going
        /// upward, or null once the chain ends or NoRecurse stops it after the first type.
        /// </summary>
        public static FieldInfo GetFieldInfo(object obj, string field, Type type, MatchMode mode = MatchMode.None)
        {
            if (type == null) type = obj.GetType();
            bool recurse = No(mode, MatchMode.NoRecurse);
            BindingFlags flags = GetBindingFlags(mode);
            FieldInfo info;
            while ((info = type.GetField(field, flags)) == null && recurse)
            {
                Type temp = type.BaseType;
                type = temp;
                if (type == null) break;
            }
            return info;
        }

        /// <summary>
        /// Returns null both when no field matches and when the field's value is null; callers
        /// cannot tell these apart.
        /// </summary>
        public static object GetField(object obj, string field, Type type = null, MatchMode mode = MatchMode.None)
        {
            FieldInfo info = GetFieldInfo(obj, field, type, mode);
            if (info == null) return null;
            return info.GetValue(obj);
        }

        /// <summary>
        /// Does nothing if no field matches. The value must fit the field's type exactly, because
        /// no MatchMode conversion happens here.
        /// </summary>
        public static void SetField(object obj, string field, object value, Type type = null, MatchMode mode = MatchMode.None)
        {
            FieldInfo info = GetFieldInfo(obj, field, type, mode);
            if (info == null) return;
            info.SetValue(obj, value);
        }


        public static FieldInfo GetFieldInfo(this object obj, string field, MatchMode mode = MatchMode.None)
        {
            return GetFieldInfo(obj, field, null, mode);
        }

        public static object RGetField(this object obj, string field, MatchMode mode = MatchMode.None)
        {
            return GetField(obj, field, null, mode);
        }

        public static void RSetField(this object obj, string field, object value, MatchMode mode = MatchMode.None)
        {
            SetField(obj, field, value, null, mode);
        }



        /// <summary>
        /// Same base-type walk as GetFieldInfo, so a private property declared on a base class can
        /// still be found.
        /// </summary>
        public static PropertyInfo GetPropertyInfo(object obj, string property, Type type, MatchMode mode = MatchMode.None)
        {
            if (type == null) type = obj.GetType();
            bool recurse = No(mode, MatchMode.NoRecurse);
            BindingFlags flags = GetBindingFlags(mode);
            PropertyInfo info;
            while ((info = type.GetProperty(property, flags)) == null && recurse)
            {
                Type temp = type.BaseType;
                type = temp;
                if (type == null) break;
            }
            return info;
        }

        public static object GetProperty(object obj, string property, Type type = null, MatchMode mode = MatchMode.None)
        {
            return GetProperty(GetPropertyInfo(obj, property, type, mode), obj, mode);
        }

        /// <summary>
        /// The getter is requested with nonPublic true unless NoPrivate is set; a property with no
        /// usable getter gives null rather than an exception.
        /// </summary>
        public static object GetProperty(PropertyInfo property, object obj, MatchMode mode = MatchMode.None)
        {
            if (property == null) return null;
            return property.GetGetMethod(!Is(mode, MatchMode.NoPrivate))?.Invoke(obj, null);
        }

        public static void SetProperty(object obj, string property, object value, Type type = null, MatchMode mode = MatchMode.None)
        {
            SetProperty(GetPropertyInfo(obj, property, type, mode), obj, value, mode);
        }

        /// <summary>
        /// Goes through Invoke, so a missing or inaccessible setter makes Invoke return null and
        /// the assignment is skipped without an error.
        /// </summary>
        public static void SetProperty(PropertyInfo property, object obj, object value, MatchMode mode = MatchMode.None)
        {
            if (property == null) return;
            Invoke(property.GetSetMethod(!Is(mode, MatchMode.NoPrivate)), obj, new object[] { value }, mode);
        }


        public static PropertyInfo GetPropertyInfo(this object obj, string property, MatchMode mode = MatchMode.None)
        {
            return GetPropertyInfo(obj, property, null, mode);
        }

        public static object RGetProperty(this object obj, string property, MatchMode mode = MatchMode.None)
        {
            return GetProperty(obj, property, null, mode);
        }

        public static void RSetProperty(this object obj, string property, object value, MatchMode mode = MatchMode.None)
        {
            SetProperty(obj, property, value, null, mode);
        }


        /// <summary>
        /// A field wins over a property with the same name; ArgumentException is thrown only when
        /// neither is found anywhere the mode allows.
        /// </summary>
        public static object RGet(this object obj, string fieldOrProperty, MatchMode mode = MatchMode.None)
        {
            FieldInfo field = GetFieldInfo(obj, fieldOrProperty, mode);
            if (field != null) return field.GetValue(obj);
            PropertyInfo property = GetPropertyInfo(obj, fieldOrProperty, mode);
            if (property != null) return GetProperty(property, obj, mode);
            throw new ArgumentException("Can't find field or property of type " + obj.GetType().FullName);
        }

        public static void RSet(this object obj, string fieldOrProperty, object value, MatchMode mode = MatchMode.None)
        {
            FieldInfo field = GetFieldInfo(obj, fieldOrProperty, mode);
            if (field != null) { field.SetValue(obj, value); return; }
            PropertyInfo property = GetPropertyInfo(obj, fieldOrProperty, mode);
            if (property != null) { SetProperty(property, obj, value, mode); return; }
            throw new ArgumentException("Can't find field or property of type " + obj.GetType().FullName);
        }

        #endregion



        /// <summary>
        /// Builds the exact signature from the runtime types of args. A null element is looked up
        /// as object, so a method declared with a string parameter is not found by this exact
        /// search; the Invoke overload below then falls back to MatchMethod. A null args array
        /// searches for the parameterless overload.
        /// </summary>
        public static MethodInfo GetMethodInfo(object obj, string method, object[] args, Type type, MatchMode mode = MatchMode.None)
        {
            Type[] types = new Type[0];
            if (type == null) type = obj.GetType();
            if (args != null)
            {
                types = new Type[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] == null) types[i] = typeof(object);
                    else types[i] = args[i].GetType();
                }
            }
            bool recurse = No(mode, MatchMode.NoRecurse);
            BindingFlags flags = GetBindingFlags(mode);
            MethodInfo info;
            while ((info = type.GetMethod(method, flags, null, types, null)) == null && recurse)
            {
                Type temp = type.BaseType;
                type = temp;
                if (type == null) break;
            }
            return info;
        }

        /// <summary>
        /// Pads missing trailing arguments with the parameters' declared defaults. For example,
        /// f(int a, int b = 5) called with {1} is invoked with {1, 5}. Only the padded copy is
        /// changed; the caller's array is left alone.
        /// </summary>
        public static object Invoke(MethodInfo method, object obj, object[] args, MatchMode mode = MatchMode.None)
        {
            if (method == null) return null;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length > args.Length)
            {
                object[] cache = new object[parameters.Length];
                Array.Copy(args, cache, args.Length);
                for (int i = args.Length; i < parameters.Length; i++)
                {
                    cache[i] = parameters[i].DefaultValue;
                }
                args = cache;
            }
            return method?.Invoke(obj, GetBindingFlags(mode), null, args, null);
        }

        /// <summary>
        /// Tries each strategy in order and returns from the first that finds a method; reaching
        /// the end means none matched, and ArgumentException names the method and type.
        /// </summary>
        public static object Invoke(object obj, string method, object[] args, Type type = null, MatchMode mode = MatchMode.None)
        {
            MethodInfo info = GetMethodInfo(obj, method, args, type, mode);
            if (info != null) return Invoke(info, obj, args, mode);
            if (No(mode, MatchMode.NoExtension) && ExtensionMethodGetter != null)
            {
                // An extension method is static, so the target is moved into the first argument
                // and the call is made with a null instance: obj.M(a, b) becomes M(obj, a, b).
                info = ExtensionMethodGetter(type, obj, method, args, mode);
                if (info != null)
                {
                    object[] input = new object[args.Length + 1];
                    input[0] = obj;
                    for (int i = 0; i < args.Length; i++) input[i + 1] = args[i];
                    return Invoke(info, null, input, mode);
                }
            }
            // Last resort when _Implict is set: collect same-named candidates and let MatchMethod
            // pick the first whose parameters accept the arguments. MatchMethod may replace
            // elements of args with converted enum values before they are passed on.
            if (Is(mode, MatchMode._Implict))
            {
                bool isPublic = Is(mode, MatchMode.NoPrivate);
                bool isStatic = Is(mode, MatchMode.NoStatic);
                var methods = new List<MethodInfo>();
                // The parameterless GetMethods returns only public methods, instance and static,
                // so private overloads are never candidates here even without NoPrivate.
                foreach (var meth in (type ?? obj.GetType()).GetMethods())
                {
                    if (meth.Name != method) continue;
                    if (isPublic && !meth.IsPublic) continue;
                    if (isStatic && meth.IsStatic) continue;
                    methods.Add(meth);
                }
                info = MatchMethod(methods, args, mode);
                if (info != null) return Invoke(info, obj, args, mode);
            }
            throw new ArgumentException($"Can't find method {method} of {(type != null ? type.FullName : obj.GetType().FullName)}.");
        }


        public static MethodInfo GetMethodInfo(this object obj, string method, object[] args, MatchMode mode = MatchMode.None)
        {
            return GetMethodInfo(obj, method, args, obj.GetType(), mode);
        }

        /// <summary>
        /// Passes obj's runtime type and ParamConvert, so calls may rely on implicit numeric
        /// widening, null for reference or nullable parameters, and enum/underlying-integer
        /// conversion in either direction.
        /// </summary>
        public static object RInvoke(this object obj, string method, params object[] args)
        {
            return Invoke(obj, method, args, obj.GetType(), MatchMode.ParamConvert);
        }







        #region extension methods

        /// <summary>
        /// The compiler puts this attribute on each static class that declares extension methods as
        /// well as on the methods themselves, which lets the scan below skip every other type.
        /// </summary>
        private static readonly Type s_ExtensionAttribute = typeof(ExtensionAttribute);

        /// <summary>
        /// Assembly.GetTypes can throw if some types fail to load; no exception is caught here.
        /// </summary>
        public static List<MethodInfo> GetExtensionMethods(Assembly assembly)
        {
            List<MethodInfo> list = new List<MethodInfo>();
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsDefined(s_ExtensionAttribute, false))
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (method.IsDefined(s_ExtensionAttribute, false))
                        {
                            list.Add(method);
                        }
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// Null elements of args are given the type object, as in GetMethodInfo. MatchMethod
        /// recognises them as nulls again by looking at args itself.
        /// </summary>
        public static MethodInfo MatchMethod(List<MethodInfo> list, object[] args, MatchMode mode = MatchMode.None)
        {
            Type[] types = new Type[0];
            if (args != null)
            {
                types = new Type[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] == null) types[i] = typeof(object);
                    else types[i] = args[i].GetType();
                }
            }
            return MatchMethod(list, args, types, mode);
        }

        /// <summary>
        /// Without argument values, null arguments and enum conversion cannot be recognised, so
        /// only exact and implicit type matches apply.
        /// </summary>
        public static MethodInfo MatchMethod(List<MethodInfo> list, Type[] types, MatchMode mode = MatchMode.None)
        {
            return MatchMethod(list, null, types, mode);
        }

        /// <summary>
        /// Returns the first candidate in list order that fits, not the best one, so the order of
        /// the list decides between overloads. A method with more parameters than types still fits
        /// if every extra parameter has a default value; one with fewer never fits.
        /// </summary>
        public static MethodInfo MatchMethod(List<MethodInfo> list, object[] args, Type[] types, MatchMode mode = MatchMode.None)
        {
            bool match = Is(mode, MatchMode._Implict);
            bool conver = Is(mode, MatchMode._Convert);
            MethodInfo method = null;
            foreach (MethodInfo info in list)
            {
                var pars = info.GetParameters();
                if (pars.Length < types.Length) continue;
                bool right = true;
                for (int i = 0; i < pars.Length; i++)
                {
                    if (i >= types.Length)
                    {
                        if (pars[i].HasDefaultValue) break;
                        else { right = false; break; }
                    }
                    Type type1 = pars[i].ParameterType;
                    Type type2 = types[i];
                    if (type1 == type2) continue;
                    // Under _Implict, a null argument fits any reference type or Nullable<T>
                    // parameter; for example, null fits string or int? but not int.
                    if (match && args != null && i < args.Length && args[i] == null && (!type1.IsValueType || Nullable.GetUnderlyingType(type1) != null)) continue;
                    if (!match || !(type1.IsImplictFrom(type2)))
                    {
                        // When implicit matching fails and conversion is allowed, a successful
                        // enum conversion is written back into args, so the caller's array now
                        // holds the converted value for the later Invoke.
                        if (conver && args != null)
                        {
                            object value = ConvertEnum(type1, type2, args[i]);
                            if (value != null)
                            {
                                args[i] = value;
                                continue;
                            }
                        }
                        right = false;
                        break;
                    }
                }
                if (right) { method = info; break; }
            }
            return method;
        }

        /// <summary>
        /// Relies on TypeCode order, where Char through Decimal are consecutive, so char counts as
        /// numeric and Boolean does not.
        /// </summary>
        public static bool IsNumeric(this TypeCode typeCode)
        {
            return typeCode >= TypeCode.Char && typeCode <= TypeCode.Decimal;
        }

        public static bool IsNumeric(this Type type)
        {
            return Type.GetTypeCode(type).IsNumeric();
        }

        /// <summary>
        /// Checks, in order: the same type, reference assignability, implicit numeric widening, and
        /// finally a public op_Implicit declared on the target type that takes fromType. Conversion
        /// operators declared only on fromType are not found.
        /// </summary>
        public static bool IsImplictFrom(this Type type, Type fromType)
        {
            if (fromType.IsEquivalentTo(type)) return true;
            if (type.IsAssignableFrom(fromType)) return true;
            if (IsNumeric(type) && IsNumeric(fromType)) return IsImplictNumeric(type, fromType);
            if (type.GetMethod("op_Implicit", new Type[] { fromType }) != null) return true;
            return false;
        }

        /// <summary>
        /// Converts only between an enum and its exact underlying type. An int becomes an enum
        /// value only if that value is defined in the enum; otherwise null is returned and the
        /// candidate is rejected. Enum to integer always converts.
        /// </summary>
        private static object ConvertEnum(Type type, Type fromType, object value)
        {
            if (type.IsEnum)
            {
                if (type.GetEnumUnderlyingType() == fromType)
                {
                    if (!type.IsEnumDefined(value)) return null;
                    return Enum.ToObject(type, value);
                }
            }
            else if (fromType.IsEnum)
            {
                if (fromType.GetEnumUnderlyingType() == type)
                {
                    return Convert.ChangeType(value, type);
                }
            }
            return null;
        }

        /// <summary>
        /// Follows C#'s implicit numeric conversions using the TypeCode order Char, SByte, Byte,
        /// Int16, UInt16, Int32, UInt32, Int64, UInt64, Single, Double, Decimal. For example, Int16
        /// to Int32 returns true, while Int32 to UInt32 returns false, because only Int64 or Single
        /// and above are allowed.
        /// </summary>
        private static bool IsImplictNumeric(Type type, Type fromType)
        {
            // Enums report their underlying type's code, so they are excluded first to keep an
            // enum from matching as a plain number.
            if (type.IsEnum || fromType.IsEnum) return false;
            TypeCode type1 = Type.GetTypeCode(type);
            TypeCode type2 = Type.GetTypeCode(fromType);
            if (type1 == type2) return true;
            switch (type2)
            {
                case TypeCode.Char:
                    // From Char, any code from UInt16 up is accepted, so char to short or sbyte is
                    // refused.
                    if (type1 >= TypeCode.UInt16) return true;
                    break;
                case TypeCode.SByte:
                    switch (type1)
                    {
                        case TypeCode.Int16:
                        case TypeCode.Int32:
                        case TypeCode.Int64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                    }
                    break;
                case TypeCode.Byte:
                    if (type1 >= TypeCode.Int16) return true;
                    break;
                case TypeCode.Int16:
                    switch (type1)
                    {
                        case TypeCode.Int32:
                        case TypeCode.Int64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            return true;
                    }
                    break;
                case TypeCode.UInt16:
                    if (type1 >= TypeCode.Int32) return true;
                    break;
                case TypeCode.Int32:
                    // Int32 skips the unsigned UInt32 and UInt64 codes, which the ordering would
                    // otherwise let through.
                    if (type1 == TypeCode.Int64 || type1 >= TypeCode.Single) return true;
                    break;
                case TypeCode.UInt32:
                    if (type1 >= TypeCode.Int64) return true;
                    break;
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    if (type1 >= TypeCode.Single) return true;
                    break;
                case TypeCode.Single:
                    if (type1 == TypeCode.Double) return true;
                    break;
            }
            return false;
        }


        #endregion

        /// <summary>
        /// Builds one instance per matching nested class through its public parameterless
        /// constructor; Activator throws if one has no such constructor, and the cast to T throws
        /// if the instance is not a T.
        /// </summary>
        public static List<T> LoadNestedClass<T>(this Type self, Type baseType)
        {
            List<T> node = new List<T>();
            foreach (Type type in self.GetNestedClass(baseType))
            {
                node.Add((T)type.CreateInstance());
            }
            return node;
        }

        public static List<T> LoadNestedClass<T>(this Type self)
        {
            return self.LoadNestedClass<T>(typeof(T));
        }

        public static object CreateInstance(this Type type)
        {
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// IsSubclassOf does not report interface implementation and excludes baseType itself, so
        /// an interface passed as baseType matches no types. Abstract nested classes are skipped
        /// because they cannot be instantiated.
        /// </summary>
        public static List<Type> GetNestedClass(this Type self, Type baseType)
        {
            List<Type> node = new List<Type>();
            var types = self.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (Type type in types)
            {
                if (!type.IsAbstract && type.IsSubclassOf(baseType))
                {
                    node.Add(type);
                }
            }

            return node;
        }

        public static List<Type> GetNestedClass<T>(this Type self)
        {
            return self.GetNestedClass(typeof(T));
        }
    }
}
