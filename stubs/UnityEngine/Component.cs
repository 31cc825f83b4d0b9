// Stand-in for Unity's Component (UnityEngine): attached to a GameObject; shortcut properties, GetComponent*, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public Renderer renderer { get { return go.renderer; } }
        public Camera camera { get { return go.camera; } }
        public Collider collider { get { return go.collider; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public AudioSource audio { get { return go.audio; } }
        public Light light { get { return go.light; } }
        public Animation animation { get { return go.animation; } }
        public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
        public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                EngineHost.EnabledChanged(this);
            }
        }
    }
}
