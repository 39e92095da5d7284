/*
 * Base for systems that keep their own list of the entities that have every required component
 * type. HandleUpdatedEntity queues membership changes, and the next Update applies them before it
 * passes each tracked entity to the per-entity Update, so entities changed during that pass are
 * handled on the next frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Raldavan.Game.ECS
{
    public abstract class System
    {
        /// <summary>
        /// Sum of every elapsedTime value passed to Update.
        /// </summary>
        protected double TotalTime;
        protected double ElapsedTime;
        protected readonly List<Entity> Entities = new List<Entity>();
        private readonly List<Type> _requiredComponents = new List<Type>();
        private readonly List<Entity> _toUpdate = new List<Entity>();

        public System()
        {
        }

        public System(params Type[] requiredComponents)
        {
            _requiredComponents.AddRange(requiredComponents);
        }

        public virtual void Update(double elapsedTime)
        {
            if (_toUpdate.Count > 0)
            {
                foreach (var e in _toUpdate)
                {
                    // Inactive or incomplete entities leave and the rest join; repeated queue
                    // entries do no harm, since adding and removing check membership first.
                    if (!e.Active || !IsValidEntity(e))
                    {
                        RemoveEntity(e);
                    }
                    else
                    {
                        AddEntity(e);
                    }
                }
                _toUpdate.Clear();
            }
            TotalTime += elapsedTime;
            ElapsedTime = elapsedTime;
            foreach (var e in Entities)
            {
                Update(e);
            }
        }

        public abstract void Update(Entity entity);

        /// <summary>
        /// Any subclass stored on the entity meets a required base type, through the entity's type
        /// comparer.
        /// </summary>
        public virtual bool IsValidEntity(Entity entity)
        {
            foreach (var component in _requiredComponents)
            {
                if (!entity.Contains(component))
                    return false;
            }

            return true;
        }

        public void HandleUpdatedEntity(Entity entity)
        {
            _toUpdate.Add(entity);
        }

        public void RemoveEntity(Entity entity)
        {
            // IndexOf uses Entity.Equals, so the match is by Id.
            var index = Entities.IndexOf(entity);
            if (index < 0)
                return;
            Entities.RemoveAt(index);
        }

        public void AddEntity(Entity entity)
        {
            if (Entities.Contains(entity))
                return;
            Entities.Add(entity);
        }

        public abstract void Draw(Graphics.SpriteBatchEx spriteBatch);
    }
}
