/*
 * Reflection helpers that find types assignable to a given type inside the assembly that declares
 * it. They create instances of those types whose public constructors match the runtime types of
 * the arguments exactly, pick the first instance whose named property equals a value, and resolve
 * types from simple names across loaded assemblies with Type.GetType as a fallback. The
 * instance-creating methods call HasExpectedConstructor before Activator.CreateInstance, so a type
 * with no matching constructor is skipped instead of raising an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace BRIVIRIO.Utility
{
    public static class TypeHelper
    {

        /// <summary>
        /// Only the assembly that declares T is scanned. T itself is included because a type is
        /// assignable from itself, and interfaces and abstract types in that assembly are returned
        /// too.
        /// </summary>
        public static IReadOnlyList<Type> GetImplementTypes<T>()
        {
            return Assembly.GetAssembly(typeof(T)).GetTypes().Where(s => typeof(T).IsAssignableFrom(s)).ToList();
        }

        /// <summary>
        /// Interfaces have no constructors and so fail the constructor check. A
        /// MissingMethodException from CreateInstance is swallowed and that type skipped, and the
        /// result keeps the assembly's GetTypes order.
        /// </summary>
        public static IReadOnlyList<T> GetImplementInstances<T>(params object[] args)
        {
            var types = GetImplementTypes<T>();

            var result = new List<T>();

            foreach (var type in types)
            {
                try
                {
                    if (!HasExpectedConstructor(type, args))
                    {
                        continue;
                    }

                    var instance = Activator.CreateInstance(type, args);
                    result.Add((T)instance);
                }
                catch (MissingMethodException)
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Constructs matching types one after another and returns the first whose propertyName
        /// value equals property by that value's own Equals, so every earlier candidate is
        /// constructed too. Each candidate that passes the constructor check needs a public
        /// property of that name with a non-null value. No match throws KeyNotFoundException.
        /// </summary>
        public static T GetInstanceOfEqualsPropertyInImplementTypes<T>(string propertyName, object property, params object[] args)
        {
            foreach (var type in GetImplementTypes<T>())
            {
                var targetProperty = type.GetProperty(propertyName);

                try
                {
                    if (!HasExpectedConstructor(type, args))
                    {
                        continue;
                    }

                    var instance = Activator.CreateInstance(type, args);

                    if (targetProperty.GetValue(instance, null).Equals(property))
                    {
                        return (T)instance;
                    }
                }
                catch (MissingMethodException)
                {

                }
            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Matches on Type.Name, the simple name without namespace, so "String" matches in this
        /// loop but "System.String" does not. The first loaded assembly with a match wins, and
        /// within it the first such type. Only when no assembly matches is className passed to
        /// Type.GetType, which expects a namespace-qualified name.
        /// </summary>
        public static Type GetType(string className)
        {

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetTypes().Any(s => s.Name == className))
                {
                    return assembly.GetTypes().First(s => s.Name == className);
                }
            }
            var type = Type.GetType(className);

            if (type != null)
            {
                return type;
            }
            else
            {
                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// Same lookup as the overload above, but confined to one assembly before the Type.GetType
        /// fallback.
        /// </summary>
        public static Type GetType(Assembly assembly, string className)
        {

            if (assembly.GetTypes().Any(s => s.Name == className))
            {
                return assembly.GetTypes().First(s => s.Name == className);
            }

            var type = Type.GetType(className);

            if (type != null)
            {
                return type;
            }
            else
            {

                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// Returns one type per name, in the same order as classNames. The first name that resolves
        /// nowhere throws KeyNotFoundException, and no partial array is returned.
        /// </summary>
        public static Type[] GetTypes(Assembly assembly,params string[] classNames)
        {

            var types = new List<Type>();

            foreach (var className in classNames)
            {
                if (assembly.GetTypes().Any(s => s.Name == className))
                {
                    types.Add(assembly.GetTypes().First(s => s.Name == className));
                }
                else
                {
                    var type = Type.GetType(className);

                    if (type != null)
                    {
                        types.Add(type);
                    }
                    else
                    {
                        throw new KeyNotFoundException();
                    }
                }
            }

            return types.ToArray();
        }

        /// <summary>
        /// Regex.IsMatch is unanchored, so the pattern "Service" matches any interface whose simple
        /// name contains it, while "^I.*Service$" narrows the match. Results from every loaded
        /// assembly are concatenated in GetAssemblies order.
        /// </summary>
        public static Type[] GetInterfaceTypesFromPattern(string pattern)
        {
            var types = new List<Type>();

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = assembly.GetTypes()
                    .Where(s => s.IsInterface)
                    .Where(s => Regex.IsMatch(s.Name, pattern))
                    .ToArray();
                types.AddRange(t);
            }

            return types.ToArray();

        }

        /// <summary>
        /// Non-generic form of GetImplementTypes&lt;T&gt;, for a type known only at run time.
        /// </summary>
        public static IReadOnlyList<Type> GetImplementTypes(Type type)
        {
            return Assembly.GetAssembly(type).GetTypes().Where(s => type.IsAssignableFrom(s)).ToList();
        }

        /// <summary>
        /// Returns true when any public constructor passes the check, and false for a type with no
        /// public constructors.
        /// </summary>
        private static bool HasExpectedConstructor(Type type, params object[] args)
        {
            foreach (var constructorInfo in type.GetConstructors())
            {
                if (HasExpectedConstructor(constructorInfo.GetParameters(), args))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool HasExpectedConstructor(ParameterInfo[] parameterInfos, params object[] args)
        {
            var i = 0;

            // The counts must match exactly, so optional or params parameters are never filled in,
            // and an empty args array matches only a parameterless constructor. Args ("x", 1)
            // match (string, int) but not (object, int).
            if (parameterInfos.Length != args.Length)
            {
                return false;
            }

            foreach (var parameterInfo in parameterInfos)
            {
                // Requires the exact runtime type, with no subclass or conversion match. A null
                // arg throws here.
                if (parameterInfo.ParameterType != args[i].GetType())
                {
                    return false;
                }
                i++;
            }
            return true;
        }
    }
}
