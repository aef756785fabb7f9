/*
 * Finds a type by short name across loaded assemblies, and gathers fields up a type's inheritance
 * chain until reaching object, UnityEngine.Object or an IgnoreBase-marked class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace AdvancedInspector {
  public class TypeUtility {
    #region Methods

    public static Type GetTypeByName(string name) {
      var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(o => o.GetTypes());
      foreach (var type in types) {
        // Compares unqualified names, so the first match in assembly order wins.
        if (type.Name == name)
          return type;
      }

      return null;
    }

    public static List<FieldInfo> GetFields(Type type) {
      List<FieldInfo> fields = new List<FieldInfo>();
      BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

      while (type!=null) {
        fields.AddRange(type.GetFields(flags));

        // Checked after adding, so an IgnoreBase type keeps its own fields.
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
