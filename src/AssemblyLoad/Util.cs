/*
 * Reflection helpers that produce a singleton instance for a type. They either read the first
 * public static member marked with a given attribute or run the type's parameterless constructor,
 * public or not. HasMember and HasDefaultConstructor let a caller choose the path before calling
 * GetResultFromMember or GetSingletonWithConstructor.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace torneTec.HostCoreServer.AssemblyLoad
{    
    public static class Util
    {        
        internal static object GetSingletonWithConstructor(Type type)
        {
            ConstructorInfo ctor = GetDefaultConstructor(type);
            if (ctor == null)
            {
                throw new InvalidOperationException("No Default Constructor");
            }

            // Allocates the object without running a constructor, then invokes the parameterless
            // constructor on that same instance through ctor.Invoke(obj, null).
            object obj = FormatterServices.GetSafeUninitializedObject(type);
            ctor.Invoke(obj, null);
            return obj;
        }        

        private static ConstructorInfo GetDefaultConstructor(Type type)
        {
            // An empty Type array selects only the parameterless constructor. Null means the type
            // has none.
            return type.GetConstructor(
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null,
                    new Type[] { },
                    null);
        }

        internal static object GetResultFromMember(Type type, Type attribute)
        {
            return GetValueFromStatic(GetMemberWithAttribute(type, attribute));
        }

        internal static bool HasDefaultConstructor(Type type)
        {
            return GetDefaultConstructor(type) != null;
        }

        internal static bool HasMember(Type type, Type attribute)
        {
            return GetMemberWithAttribute(type, attribute)!= null;
        }

        private static MemberInfo GetMemberWithAttribute(Type type, Type attribute)
        {
            MemberInfo member = null;
            // Only public static members are searched. The first member in GetMembers order that
            // carries the attribute wins, and null means none does.
            foreach (MemberInfo info in 
                type.GetMembers(BindingFlags.Static | BindingFlags.Public))
            {
                if (info.IsDefined(attribute, true))
                {
                    member = info;
                    break;
                }
            }

            return member;
        }

        private static object GetValueFromStatic(MemberInfo member)
        {
            object result = null;
            
            // The property path is tried first. A property that returns null also falls through to
            // GetMethodValue, which returns null for a non-method, so null here means no value was
            // produced.
            result = GetPropertyValue(member);
            if (result == null)
            {
                result = GetMethodValue(member);
            }

            return result;
        }

        private static object GetMethodValue(MemberInfo member)
        {
            object result = null;

            MethodInfo method = member as MethodInfo;
            if (method != null)
            {
                ParameterInfo[] paramInfo = method.GetParameters();
                // A factory method must take no arguments. One that has parameters throws instead
                // of being skipped.
                if (paramInfo != null && paramInfo.Length != 0)
                {
                    throw new InvalidOperationException("Parametes on factory method are not supported yet");
                }

                result = method.Invoke(null, null);
            }

            return result;
        }

        private static object GetPropertyValue(MemberInfo member)
        {
            object result = null;

            PropertyInfo property = member as PropertyInfo;
            if (property != null)
            {
                if (!property.CanRead)
                {
                    throw new InvalidOperationException("Cannot read property");
                }

                result = property.GetValue(null, null);
            }

            return result;
        }
    }
}
