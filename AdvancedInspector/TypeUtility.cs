using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedInspector {
  public class TypeUtility {
    #region Methods

    /// <summary>
    /// Matches the short name only; the first match across all loaded assemblies wins, and null
    /// means none.
    /// </summary>
    public static Type GetTypeByName(string name) {
      var types = global::System.AppDomain.CurrentDomain.GetAssemblies().SelectMany(o => o.GetTypes());
      foreach (var type in types) {
        if (type.Name == name)
          return type;
      }

      return null;
    }

    public static List<global::System.Reflection.FieldInfo> GetFields(Type type) {
      List<global::System.Reflection.FieldInfo> fields = new List<global::System.Reflection.FieldInfo>();
      global::System.Reflection.BindingFlags flags = global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Static | global::System.Reflection.BindingFlags.DeclaredOnly;

      while (type!=null) {
        // DeclaredOnly makes each class contribute only its own fields, so none repeat.
        fields.AddRange(type.GetFields(flags));

        // Stops before object and UnityEngine.Object fields, or at a class marked IgnoreBase,
        // whose own fields are still kept.
        if ((type.BaseType == null || type.BaseType == typeof(object) || type.BaseType == typeof(UnityEngine.Object))
            || type.GetCustomAttributes(typeof(IgnoreBase), true).Length > 0)
          break;

        type = type.BaseType;
      }

      return fields;
    }

    #endregion
  }
}
