/*
 * A null-tolerant list-to-array conversion and a dictionary lookup that logs a warning and returns
 * the type's default for a missing key.
 */
using System.Linq;
using System.Collections.Generic;

public static class SafeDeserialisation {
	public static T[] SafelyToArray<T>( this List<T> self ) {
		if( self == null ) {
			return null;
		}
		return self.ToArray();
	}
	public static T GetValueOrDefault<T>( this Dictionary<string, object> self, string key ) {
		if( self.ContainsKey( key ) ) {
            // A boxed long cannot be unboxed to double directly, so 5L is converted to 5.0 first;
            // other value types must match the stored type exactly.
            if( self[key] is long && typeof(T) == typeof(double) ) {
                long outValue = (long)self[key];
                object convertedOut = (double)outValue;
                return (T)convertedOut;
            }
			return (T)self[key];
		}
		UnityEngine.Debug.LogWarning( "[SelnoRel] Deserialisation warning, value not defined for '" + key + "', using default value." );
		return default(T);
	}
}
