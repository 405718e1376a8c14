using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Reflection;
using System.Globalization;

using Ralronix.Core.Math;

namespace Ralronix.Core.Configuration
{
    /// <summary>
    /// Base for settings objects that turn property values to and from text; list elements are
    /// joined with ArraySeparator and read back by splitting on it.
    /// </summary>
    public abstract class ConfigurationContainer
    {
        /// <summary>
        /// An element whose own text contains this marker cannot round-trip, since ParseArray
        /// splits on every occurrence.
        /// </summary>
        protected const string ArraySeparator = "@@";

        public ConfigurationContainer()
        {
        }

        /// <summary>
        /// Deserializes a configuration attribute into it's intended type
        /// using the .NET type converters.
        /// </summary>
        /// <param name="attribute">serialized value of the property to load</param>
        /// <param name="type">Type of the property to load</param>
        /// <returns>A configuration attribute deserialized into it's
        /// intended type.</returns>
        public virtual object DeserializeAttribute(string attribute, Type type)
        {
            object retVal = null;
            try
            {
                // Arrays of any element type come back as an array of the requested type.
                if (type.IsArray)
                {
                    // Checked before the collection branch so arrays are never treated as generic
                    // collections.
                    Type elementType = type.GetElementType();
                    ICollection items = (ICollection)Array.Find(GetType().GetMethods(), m => m.Name == "ParseArray" && m.GetGenericArguments().Length == 1).MakeGenericMethod(elementType).Invoke(this, new object[] { attribute });
                    Array array = Array.CreateInstance(elementType, items.Count);
                    items.CopyTo(array, 0);
                    retVal = array;
                }
                // Is this a basic .NET type?
                else if (type == typeof(string))
                {
                    retVal = attribute;
                }
                else if (type == typeof(bool))
                {
                    retVal = Convert.ToBoolean(attribute, CultureInfo.InvariantCulture);
                }
                else if (type == typeof(double))
                {
                    retVal = Convert.ToDouble(attribute, CultureInfo.InvariantCulture);
                }
                else if (type == typeof(Int32))
                {
                    // Int32 uses the current culture while bool and double use the invariant
                    // culture.
                    retVal = Convert.ToInt32(attribute);
                }
                else if (type == typeof(ushort))
                {
                    retVal = Convert.ToUInt16(attribute);
                }
                else if (type.IsEnum)
                {
                    // Case-insensitive, so "red" and "RED" parse to the same member.
                    retVal = Enum.Parse(type, attribute, true);
                }

                // Ralronix.Core.Math specific deserialization
                else if (type == typeof(Coord3D))
                {
                    retVal = Coord3D.Parse(attribute);
                }
                else if (type == typeof(NamedCoord3D))
                {
                    retVal = NamedCoord3D.Parse(attribute);
                }
                else if (type == typeof(Position3D))
                {
                    retVal = Position3D.Parse(attribute);
                }

                // Is this a collection type? Parse its elements
                // according to the generic element type if any.
                else if (type.GetInterface("IEnumerable") != null &&
                         type.GetInterface("ICollection") != null)
                {
                    // Get the elements type if any
                    Type[] genericArguments = type.GetGenericArguments();
                    // Generic collections such as List<Coord3D> get their elements parsed by type
                    // through ParseArray<T>, which must be looked up by name because T is known
                    // only at run time.
                    if (genericArguments.Length > 0)
                    {
                        // ParseArray is found by its name and its number of type parameters, so
                        // a class's static ParseArray<TKey, TValue> (dictionaries) stands beside
                        // this one (lists); renaming it breaks this lookup.
                        MethodInfo mi = Array.Find(GetType().GetMethods(), m => m.Name == "ParseArray" && m.GetGenericArguments().Length == genericArguments.Length);
                        mi = mi.MakeGenericMethod(genericArguments);
                        // Invoke wraps failures in TargetInvocationException, which the catches
                        // below do not handle, so a bad element inside a generic list propagates
                        // to the caller.
                        retVal = mi.Invoke(this, new object[] { attribute });
                    }
                    else
                    {
                        retVal = ParseArray<string>(attribute);
                    }
                }
            }
            catch (InvalidCastException)
            {
            }
            catch (ArgumentException)
            {
            }

            // Null when parsing failed with InvalidCastException or ArgumentException, or when the
            // type is not one handled above; FormatException and OverflowException propagate.
            return retVal;
        }

        /// <summary>
        /// This function serializes an object into a string.
        /// </summary>
        /// <param name="fieldValue">Parameter for the field in string.</param>
        /// <returns>Returns a string.</returns>
        public virtual string SerializeAttribute(object fieldValue)
        {
            // statup the output as empty string
            // for no value.
            string output = string.Empty;

            // checks if null.
            if (fieldValue == null)
                return output;

            // if it is an array we need to serialize it
            // with a custom serialization
            if (fieldValue.GetType().IsArray)
            {
                // Array is IEnumerable, so this reaches the static ToString(IEnumerable) overload.
                output = ToString(fieldValue as Array);
            }

            else if (fieldValue.GetType() == typeof(double))
            {
                // make sure that our decimal separator is culture invariant.
                output = ((Double)fieldValue).ToString(CultureInfo.InvariantCulture);
            }
            // if it is a collection
            // we need to serialize it with
            // a custom serialization
            else if (fieldValue.GetType().GetInterface("IEnumerable") != null &&
                     fieldValue.GetType().GetInterface("ICollection") != null)
            {
                // Only types that implement both IEnumerable and the non-generic ICollection take
                // this path, matching the check used when deserializing.
                output = ToString(fieldValue as IEnumerable);
            }
            else
            {
                // anything else just ToString()
                output = fieldValue.ToString();
            }

            // return the serialized data
            return output;
        }

        public ICollection<ElementType> ParseArray<ElementType>(string input)
        {
            // split the text.
            string[] list = input.Split(new string[] { ConfigurationContainer.ArraySeparator }, StringSplitOptions.RemoveEmptyEntries);

            // make a new  list to return the values.
            ICollection<ElementType> retVal = new List<ElementType>(list.Length);

            // loop thru the data identified by the separator adding
            // it to our list.
            foreach (string s in list)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    // Recurses through DeserializeAttribute, so nested element types follow the
                    // same rules as top-level values.
                    ElementType obj = (ElementType)DeserializeAttribute(s, typeof(ElementType));
                    if (obj != null)
                    {
                        retVal.Add(obj);
                    }
                }
            }

            // return our list.
            return retVal;
        }

        /// <summary>
        /// This function coverts an array to a string.
        /// </summary>
        /// <param name="arrayToOutput">The array to be converted.</param>
        /// <returns>The converted result as string.</returns>
        public static string ToString(IEnumerable arrayToOutput)
        {
            if (arrayToOutput == null)
            {
                return string.Empty;
            }

            StringBuilder output = new StringBuilder();
            foreach (object obj in arrayToOutput)
            {
                // Every element, including the last, is followed by the separator, e.g. {1,2}
                // becomes "1@@2@@"; a null element throws here.
                output.AppendFormat("{0}{1}", obj.ToString(), ConfigurationContainer.ArraySeparator);
            }
            return output.ToString();
        }
    }
}
