// Stand-in for Unity's Transform (UnityEngine): hierarchy and local/world position, rotation and scale, computed for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform() { }

        internal List<Transform> ChildrenSnapshot() { return new List<Transform>(children); }

        // ---- hierarchy ----
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTransform)) return;
            for (Transform t = newParent; t != null; t = t.parentTransform)
                if (ReferenceEquals(t, this)) return;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                if (newParent != null)
                {
                    Vector3 ps = newParent.lossyScale;
                    // Per-axis division ignores the parent's rotation, unlike Unity.
                    localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                }
                else localScl = ws;
            }
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }


        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string name)
        {
            if (name == null) return null;
            if (name.StartsWith("/")) { GameObject root = GameObject.Find(name); return root == null ? null : root.transform; } // a path from the scene's root
            Transform cur = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.children)
                    if (!c.go.destroyed && c.go.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }


        /// <summary>
        /// Walks a copy, so children added, moved or removed during the loop don't change it;
        /// Unity's enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return ChildrenSnapshot().GetEnumerator(); }

        // ---- local ----
        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        // ---- world ----
        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies scales per axis and ignores rotation; Unity derives it from the world
            // matrix, so rotated parents with non-uniform scale give other values.
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        // ---- conversions ----
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
                return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
            }
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }

        // ---- moves ----
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position = position + translation;
            else position = position + TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            if (relativeTo != null) position = position + relativeTo.TransformDirection(translation);
            else position = position + translation;
        }

        public void Translate(float x, float y, float z, Transform relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) localRot = Quaternion.Normalize(localRot * q);
            else rotation = Quaternion.Normalize(q * rotation);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRot = Quaternion.Normalize(localRot * q);
            else rotation = Quaternion.Normalize(q * rotation);
        }


        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }
}
