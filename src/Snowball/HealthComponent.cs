/*
 * Tracks hit points against a maximum and keeps HealthRatio in step by recomputing it after each
 * change made through Heal, Hurt or SetMaxHealth.
 */
using Raldavan.Game.ECS;
using System;

namespace Snowball
{
    public class HealthComponent : Component
    {
        public int Health;
        public int MaxHealth;
        public float HealthRatio;

        public void Heal( int health )
        {
            Health = Math.Min(MaxHealth, health + Health);

            UpdateHealthRatio();
        }

        public void Hurt( int damage )
        {
            // Health is not clamped here, so it can go below zero, and IsAlive then reports false.
            Health -= damage;

            UpdateHealthRatio();
        }

        public void SetMaxHealth( int maxHealth )
        {
            MaxHealth = maxHealth;

            UpdateHealthRatio();
        }

        public void UpdateHealthRatio()
        {
            HealthRatio = Health / (float) MaxHealth;
        }

        public bool IsAlive()
        {
            return Health > 0;
        }
    }
}
