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
        {
            managedObjectTypes[name ?? type.Name] = new ManagedObjectType { name = name ?? type.Name, category = category, type = type, fields = managedFields };
            new PlacedObject.Type(name ?? type.Name, true);
            if (!hooked) On.Room.Loaded += Room_Loaded;
            hooked = true;
        }

        static bool hooked;

        // When a room loads its placed objects, each one of a registered type is built through its
        // (PlacedObject, Room) constructor and added to the room.
        static void Room_Loaded(On.Room.orig_Loaded orig, Room self)
        {
            orig(self);
            foreach (PlacedObject pObj in self.roomSettings.placedObjects.ToArray())
                if (pObj.type != null && managedObjectTypes.TryGetValue(pObj.type.value, out ManagedObjectType managed))
                    self.AddObject((UpdatableAndDeletable)Activator.CreateInstance(managed.type, pObj, self));
        }
    }
}
