/*
 * Owns the live entities and the systems, and defers spawns and destroys to the next Update.
 * Update first moves pending spawns into the live list and marks them active, then removes and
 * deactivates pending destroys. It then queues all those entities on every system to be checked
 * again, and only after that runs each system, so the systems see the changes in that same call.
 * Draw passes the sprite batch to the systems in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace Raldavan.Game.ECS
{
    public class World
    {
        private readonly IList<Entity> _entities = new List<Entity>();
        private readonly IList<Entity> _toSpawn = new List<Entity>();
        private readonly IList<Entity> _toDestroy = new List<Entity>();
        private readonly IList<System> _systems = new List<System>();

        private int _eid;

        public Entity Spawn(params Component[] components)
        {
            // Ids start at 1 and grow by one per spawn; the entity stays inactive until the next
            // Update.
            var e = new Entity(++_eid, this);
            foreach (var c in components)
            {
                e.Add(c);
            }
            _toSpawn.Add(e);
            return e;
        }

        public void UpdateEntityComponents(Entity entity)
        {
            foreach (var s in _systems)
            {
                s.HandleUpdatedEntity(entity);
            }
        }

        public void Destroy(Entity entity)
        {
            _toDestroy.Add(entity);
        }

        public void Update(double elapsedTime)
        {
            // An entity spawned and destroyed before the same Update is added and then removed
            // here, and it reaches the systems inactive, so none of them tracks it.
            foreach (var e in _toSpawn)
            {
                _entities.Add(e);
                e.Active = true;
            }
            foreach (var e in _toDestroy)
            {
                var index = _entities.IndexOf(e);
                // An entity that is not in the world, or is destroyed twice, is passed over.
                if (index < 0)
                {
                    continue;
                }
                _entities.RemoveAt(index);
                e.Active = false;
            }
            foreach (var s in _systems)
            {
                foreach (var e in _toSpawn)
                {
                    s.HandleUpdatedEntity(e);
                }
                foreach (var e in _toDestroy)
                {
                    s.HandleUpdatedEntity(e);
                }
            }
            _toSpawn.Clear();
            _toDestroy.Clear();
            foreach (var s in _systems)
            {
                s.Update(elapsedTime);
            }
        }

        public void Draw(Graphics.SpriteBatchEx spriteBatch)
        {
            foreach (var s in _systems)
            {
                s.Draw(spriteBatch);
            }
        }

        public void AddSystem(System system)
        {
            _systems.Add(system);
            // Queues the existing live entities so the new system picks them up on its next
            // Update; pending spawns reach it through Update.
            foreach (var e in _entities)
            {
                system.HandleUpdatedEntity(e);
            }
        }

        public void AddSystems(params System[] systems)
        {
            foreach (var s in systems)
            {
                AddSystem(s);
            }
        }
    }
}
