/*
 * Converts plain .NET values into a JSONObject tree and prints it, or parses a JSON string back
 * into a tree. jsonObjectify recurses through ArrayList elements and Dictionary<string, Object>
 * values, mapping strings, bools and numeric primitives to leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CJSON
{

    public class JSONObjectExt
    {
        public JSONObjectExt()
        {

        }
        public static string encode(Object o)
        {
            // print is called on the result directly, so an unsupported root type fails here.
            return jsonObjectify(o).print();
        }
        public static JSONObject
        decode(string encodedStr)
        {
            return new JSONObject(encodedStr);
        }
        /// <summary>
        /// Type checks are exact, so subclasses, other dictionary types and non-primitive numbers
        /// such as decimal match no branch and return null. A null argument, including a null
        /// nested value, throws at GetType.
        /// </summary>
        public static JSONObject jsonObjectify(Object o)
        {
            JSONObject jso = null;
            Type t = o.GetType();
            if (t == typeof(string))
            {
                jso = new JSONObject { type = JSONObject.Type.STRING };
                jso.str = (string)o;
            }
            else if (t == typeof(ArrayList))
            {
                jso = new JSONObject { type = JSONObject.Type.ARRAY };
                foreach (Object e in (ArrayList)o)
                {
                    jso.Add(jsonObjectify(e));
                }
            }
            else if (t == typeof(Dictionary<string, Object>))
            {
                jso = new JSONObject { type = JSONObject.Type.OBJECT };
                foreach (KeyValuePair<string, Object> pair in (Dictionary<string, Object>)o)
                {
                    jso.AddField(pair.Key, jsonObjectify(pair.Value));
                }
            }
            else if (t.IsPrimitive)
            {
                // NOTE: in .Net Runtime bool, byte, char, short, int, long, double, float, IntPtr are primitive types
                // here we only check for Bool and Number
                if (typeof(bool) == t)
                {
                    jso = new JSONObject { type = JSONObject.Type.BOOL };
                    jso.b = (bool)o;
                }
                else
                {

                    double number = Convert.ToDouble(o);
                    jso = new JSONObject { type = JSONObject.Type.NUMBER };
                    jso.n = number;
                }
            }
            return jso;
        }

    }


}
