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

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public Camera camera => gameObject.camera;
        public Collider collider => gameObject.collider;
        public Renderer renderer => gameObject.renderer;

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => gameObject.SendMessageUpwards(methodName, options);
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
        public void CancelInvoke(string methodName) => World.CancelInvoke(this, methodName);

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
        public void StopAllCoroutines() => World.StopCo(this, c => true);
    }
}
