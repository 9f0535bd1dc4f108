/*
 * Reads, by reflection, the values of an object's public, non-indexed properties whose declared
 * type is assignable to T.
 */
using System.Collections.Generic;
using System.Linq;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	public static class PropertiesInstancesExtensions
	{
		public static IEnumerable<T> GetPropertiesInstances<T>(this object instance)
		{
			// Uses the runtime type, so properties of derived classes count; OfType drops null
			// values, and ToList reads every value at once.
			return instance.GetType().GetProperties()
				.Where(p => typeof(T).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0)
				.Select(p => p.GetValue(instance))
				.OfType<T>()
				.ToList();
		}
	}
}
