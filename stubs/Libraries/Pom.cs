// Stands in for Pom (placed-object manager): managed object types registered by name.
using System;
using System.Collections.Generic;

namespace Pom
{
    public partial class Pom
    {
        public abstract partial class ManagedField
        {
        }

        public partial class ManagedObjectType
        {
            public string name, category;
            public Type type;
            public ManagedField[] fields;
        }

        public static Dictionary<string, ManagedObjectType> managedObjectTypes = new Dictionary<string, ManagedObjectType>();

        public static void RegisterFullyManagedObjectType(ManagedField[] managedFields, Type type, string name = null, string category = null)
            => managedObjectTypes[name ?? type.Name] = new ManagedObjectType { name = name ?? type.Name, category = category, type = type, fields = managedFields };
    }
}
