// Stand-in for Opsive's Ultimate Character Controller: the event hub, the character's health,
// locomotion with its equip abilities, inventory, the aimed weapon and the Rewired input bridge.
// Namespaces that the scripts only name in a using directive are declared empty at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Opsive.UltimateCharacterController.Events
{
    /// <summary>Named events per object; handlers run in the order they registered.</summary>
    public static class EventHandler
    {
        private static readonly Dictionary<object, Dictionary<string, List<Delegate>>> handlers =
            new Dictionary<object, Dictionary<string, List<Delegate>>>(ReferenceEqualityComparer.Instance);

        private static List<Delegate> List(object obj, string eventName)
        {
            if (!handlers.TryGetValue(obj, out var events)) handlers[obj] = events = new Dictionary<string, List<Delegate>>();
            if (!events.TryGetValue(eventName, out var list)) events[eventName] = list = new List<Delegate>();
            return list;
        }

        public static void RegisterEvent<T1>(object obj, string eventName, Action<T1> handler)
        {
            List(obj, eventName).Add(handler);
        }

        public static void RegisterEvent<T1, T2>(object obj, string eventName, Action<T1, T2> handler)
        {
            List(obj, eventName).Add(handler);
        }

        public static void UnregisterEvent<T1>(object obj, string eventName, Action<T1> handler)
        {
            List(obj, eventName).Remove(handler);
        }

        public static void UnregisterEvent<T1, T2>(object obj, string eventName, Action<T1, T2> handler)
        {
            List(obj, eventName).Remove(handler);
        }

        public static void ExecuteEvent<T1>(object obj, string eventName, T1 arg1)
        {
            foreach (Action<T1> h in List(obj, eventName).OfType<Action<T1>>().ToList()) h(arg1);
        }

        public static void ExecuteEvent<T1, T2>(object obj, string eventName, T1 arg1, T2 arg2)
        {
            foreach (Action<T1, T2> h in List(obj, eventName).OfType<Action<T1, T2>>().ToList()) h(arg1, arg2);
        }
    }
}

namespace Opsive.UltimateCharacterController.Traits
{
    [Serializable]
    public class HealthAttribute
    {
        public float Value = 100f;
        public float MaxValue = 100f;
    }

    /// <summary>Damage and Heal keep the value within 0..MaxValue; onDeath is raised when it reaches 0.</summary>
    public class CharacterHealth : MonoBehaviour
    {
        public HealthAttribute m_HealthAttribute = new HealthAttribute();
        public UnityEvent onDamage = new UnityEvent();
        public UnityEvent onDeath = new UnityEvent();

        public float HealthValue
        {
            get { return m_HealthAttribute.Value; }
        }

        public void Damage(float amount)
        {
            if (m_HealthAttribute.Value <= 0f) return;
            m_HealthAttribute.Value = Mathf.Clamp(m_HealthAttribute.Value - amount, 0f, m_HealthAttribute.MaxValue);
            onDamage.Invoke();
            if (m_HealthAttribute.Value <= 0f) onDeath.Invoke();
        }

        public void Heal(float amount)
        {
            m_HealthAttribute.Value = Mathf.Clamp(m_HealthAttribute.Value + amount, 0f, m_HealthAttribute.MaxValue);
        }
    }
}

namespace Opsive.UltimateCharacterController.Character
{
    using Opsive.UltimateCharacterController.Character.Abilities;

    public class UltimateCharacterLocomotion : MonoBehaviour
    {
        public Vector3 MotorAcceleration = new Vector3(0.18f, 0f, 0.18f);
        public Ability[] Abilities = new Ability[0];

        public T GetAbility<T>() where T : Ability
        {
            return Abilities.OfType<T>().FirstOrDefault();
        }
    }
}

namespace Opsive.UltimateCharacterController.Character.Abilities
{
    [Serializable]
    public class Ability
    {
    }
}

namespace Opsive.UltimateCharacterController.Character.Abilities.Items
{
    /// <summary>Puts the held item away or takes it out; counts how often it was started.</summary>
    [Serializable]
    public class ToggleEquip : Ability
    {
        public int timesStarted;

        public void StartAbility()
        {
            timesStarted++;
        }
    }

    /// <summary>Equips the item set with the given index; keeps the last one asked for.</summary>
    [Serializable]
    public class EquipUnequip : Ability
    {
        public int itemSetIndex = -1;

        public void StartEquipUnequip(int itemSetIndex)
        {
            // This stub only stores the index and equips nothing, unlike Opsive, where this starts
            // the ability that equips that item set.
            this.itemSetIndex = itemSetIndex;
        }
    }
}

namespace Opsive.UltimateCharacterController.Inventory
{
    /// <summary>
    /// Empty in this stub: it holds no items, unlike Opsive's Inventory, which keeps the
    /// character's items and their counts.
    /// </summary>
    public class Inventory : MonoBehaviour
    {
    }
}

namespace Opsive.UltimateCharacterController.Items.Actions
{
    public class ShootableWeapon : MonoBehaviour
    {
        public bool m_Aiming;
    }
}

namespace Opsive.UltimateCharacterController.Integrations.Rewired
{
    public class RewiredInput : MonoBehaviour
    {
        public bool DisableCursor { get; set; } = true;
    }
}

namespace Opsive.UltimateCharacterController.Camera { }
namespace Opsive.UltimateCharacterController.Character.MovementTypes { }
namespace Opsive.UltimateCharacterController.Demo.Traits { }
namespace Opsive.UltimateCharacterController.Demo.UI { }
namespace Opsive.UltimateCharacterController.Effects { }
namespace Opsive.UltimateCharacterController.Game { }
namespace Opsive.UltimateCharacterController.Input { }
namespace Opsive.UltimateCharacterController.Items.Actions.Impact { }
namespace Opsive.UltimateCharacterController.Networking.Character { }
namespace Opsive.UltimateCharacterController.Networking.Game { }
namespace Opsive.UltimateCharacterController.Networking.Objects { }
namespace Opsive.UltimateCharacterController.Networking.Traits { }
namespace Opsive.UltimateCharacterController.Networking.Utility { }
namespace Opsive.UltimateCharacterController.Objects.CharacterAssist { }
namespace Opsive.UltimateCharacterController.Objects.ItemAssist { }
namespace Opsive.UltimateCharacterController.Platforms.Mobile { }
namespace Opsive.UltimateCharacterController.Random { }
namespace Opsive.UltimateCharacterController.SceneManagement { }
namespace Opsive.UltimateCharacterController.Traits.Damage.Shields { }
namespace Opsive.UltimateCharacterController.Traits.Events { }
namespace Opsive.UltimateCharacterController.Traits.Senses { }
namespace Opsive.UltimateCharacterController.Traits.Shooter { }
namespace Opsive.UltimateCharacterController.UI { }
namespace Opsive.UltimateCharacterController.Utility { }
