// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (scripts: enabled, Invoke, coroutines, messages).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { Alive(); return go; } }
        public Transform transform { get { Alive(); return go.tr; } }
        internal override string GetName() => go != null ? go.objName : objName;
        internal override void SetName(string v) { if (go != null) go.objName = v; else objName = v; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);

        public Camera camera => gameObject.camera;
        public Collider collider => gameObject.collider;
        public AudioSource audio => gameObject.audio;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Renderer renderer => gameObject.renderer;

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName) => gameObject.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => gameObject.SendMessageUpwards(methodName, value);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => gameObject.SendMessageUpwards(methodName, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => gameObject.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName) => gameObject.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => gameObject.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, parameter, options);
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled { get { Alive(); return en; } set { Alive(); if (en == value) return; en = value; if (this is MonoBehaviour mb) World.RefreshB(mb); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onState, started;

        public void Invoke(string methodName, float time) { Alive(); World.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Alive(); World.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() => World.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => World.CancelInvoke(this, methodName);
        public bool IsInvoking() => World.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => World.IsInvoking(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) { Alive(); return World.StartCo(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            Alive();
            var m = World.Pick(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            if (World.Call(this, m, value) is IEnumerator e) return World.StartCo(this, e, methodName);
            return null;
        }
        public void StopCoroutine(string methodName) => World.StopCo(this, c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => World.StopCo(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => World.StopCo(this, c => c == routine);
        public void StopAllCoroutines() => World.StopCo(this, c => true);
    }
}
