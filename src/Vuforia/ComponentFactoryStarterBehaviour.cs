/*
 * In Awake, reflection finds the instance methods declared on this behaviour's type that carry the
 * FactorySetter attribute and runs each one. The only such method here sets a
 * VuforiaBehaviourComponentFactory as BehaviourComponentFactory.Instance. That factory answers
 * each request for an abstract Vuforia behaviour by adding the matching concrete component to the
 * given GameObject and returning it. It creates the configuration through
 * ScriptableObject.CreateInstance.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;

namespace Vuforia
{
    public class ComponentFactoryStarterBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Awake runs before any component's Start, so the factory is set before later startup code
        /// asks for it.
        /// </summary>
        private void Awake()
        {
            //Use reflection to find the correct factory setter. It is identified by
            //the [FactorySetter] custom attribute.
            var methods = GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).ToList();
            // DeclaredOnly skips inherited members, so only methods declared on the runtime type
            // are searched; non-public and public methods are gathered in two calls and merged.
            methods.AddRange(GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly));

            foreach (var method in methods)
            {
                // A method carrying the attribute more than once is invoked once for each copy.
                foreach (var attribute in method.GetCustomAttributes(true))
                {
                    if (attribute is FactorySetter)
                    {
                        // The setter is bound to this instance as a parameterless void Action;
                        // with any other signature this overload throws instead of returning null.
                        var factorySetter = Delegate.CreateDelegate(typeof(Action), this, method) as Action;
                        if (factorySetter != null)
                        {
                            factorySetter();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invoked by Awake through the attribute, not by name.
        /// </summary>
        [FactorySetter]
        // ReSharper disable once UnusedMember.Local
        void SetBehaviourComponentFactory()
        {
            Debug.Log("Setting BehaviourComponentFactory");
            BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
        }
    }

    public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
    {
        public MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<MaskOutBehaviour>();
        }

        public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<VirtualButtonBehaviour>();
        }

        public TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<TurnOffBehaviour>();
        }

        public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<ImageTargetBehaviour>();
        }

        public MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<MultiTargetBehaviour>();
        }

        public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<CylinderTargetBehaviour>();
        }

        public WordAbstractBehaviour AddWordBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<WordBehaviour>();
        }

        public TextRecoAbstractBehaviour AddTextRecoBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<TextRecoBehaviour>();
        }

        public ObjectTargetAbstractBehaviour AddObjectTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<ObjectTargetBehaviour>();
        }

        public VuMarkAbstractBehaviour AddVuMarkBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<VuMarkBehaviour>();
        }

        /// <summary>
        /// Each call creates a new configuration instance.
        /// </summary>
        public VuforiaAbstractConfiguration CreateVuforiaConfiguration()
        {
            return ScriptableObject.CreateInstance<VuforiaConfiguration>();
        }
    }
}
