/*
 * Holds an entity's components keyed by type, at most one per key, and tells its World whenever
 * the set changes so systems can check it again. The type comparer lets a lookup by a base
 * component type find a stored subclass: an entity holding a Texture2DComponent answers
 * Find<Render2DComponent>. Equality and hashing go by Id alone.
 */
using System;
using System.Collections.Generic;

namespace Raldavan.Game.ECS
{
    public class Entity
    {
        public bool Active;
        public readonly int Id;
        public readonly World World;
        public readonly IDictionary<Type, Component> Components = new Dictionary<Type, Component>(new TypeComparer());

        public Entity(int id, World world)
        {
            Id = id;
            World = world;
        }

        public Entity Add(Component component)
        {
            // A second component with a matching key replaces the first.
            Components[component.GetType()] = component;
            component.Owner = this;
            World.UpdateEntityComponents(this);
            return this;
        }

        public Entity Remove<T>() where T : Component
        {
            Components.Remove(typeof(T));
            World.UpdateEntityComponents(this);
            return this;
        }

        public T Find<T>() where T : Component
        {
            // Throws KeyNotFoundException when no matching component is stored.
            return (T)Components[typeof(T)];
        }

        public T Find<T>(T component) where T : Component
        {
            return (T)Components[typeof(T)];
        }

        public bool Contains<T>()
        {
            return Components.ContainsKey(typeof(T));
        }

        public bool Contains<T>(T type) where T : Type
        {
            return Components.ContainsKey(type);
        }

        public override bool Equals(object obj)
        {
            var e = obj as Entity;
            if (e == null)
                return false;
            return Id == e.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        class TypeComparer : IEqualityComparer<Type>
        {
            public bool Equals(Type x, Type y)
            {
                // Two types match when they are equal or one derives from the other;
                // AnimationComponent and Texture2DComponent do not match each other, though both
                // match Render2DComponent.
                return x.Equals(y) || x.IsSubclassOf(y) || y.IsSubclassOf(x);
            }

            public int GetHashCode(Type obj)
            {
                // Walks up to the type just below Component, so a class and its subclasses hash
                // alike, as the subclass rule in Equals needs; AnimationComponent and
                // Texture2DComponent both hash as Render2DComponent.
                while (!obj.BaseType.Equals(typeof(Component)))
                    obj = obj.BaseType;
                return obj.GetHashCode();
            }
        }
    }
}
