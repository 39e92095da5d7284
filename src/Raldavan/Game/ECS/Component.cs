/*
 * Base for all components; Owner is set by Entity.Add to the entity that holds it.
 */
namespace Raldavan.Game.ECS
{
    public class Component
    {
        public Entity Owner { get; set; }
    }
}
