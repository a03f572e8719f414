using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>The player's finger: touches at an object's screen point, given as NGUI events.</summary>
	public partial class GameHost
	{
		GameObject mPressed;
		Vector2 mFingerPos;

		/// <summary>Where the object shows on screen: through the UI camera for UI objects, else the main camera.</summary>
		public static Vector2 ScreenPointOf(GameObject go)
		{
			Camera cam = NGUITools.IsUIObject(go) ? UICamera.mainCamera : Camera.main;
			if (cam == null) return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			return new Vector2(p.x, p.y);
		}

		GameObject Require(string path)
		{
			GameObject go = Find(path);
			if (go == null) throw new ArgumentException("no object " + path);
			return go;
		}

		/// <summary>
		/// Presses the object at its screen point (or at another object's, named by at), as NGUI
		/// would send the touch: a UI collider of higher depth lying over it there (a lock over an
		/// icon, a mask over the screen) takes it instead, and an object that cannot take touches
		/// (inactive, its colliders all disabled) gets nothing: the finger is only on the screen.
		/// </summary>
		public void Press(string path, string at = null)
		{
			if (mPressed != null) Release();
			GameObject target = Require(path);
			mFingerPos = ScreenPointOf(at != null ? Require(at) : target);
			mPressed = UICamera.HitTest(mFingerPos, target);
			if (mPressed == null) mOut.WriteLine("[touch] " + path + " takes no touch");
			else if (mPressed != target) mOut.WriteLine("[touch] " + mPressed.name + " lies over " + path + " and takes the touch");
			UICamera.Press(mPressed, mFingerPos);
			Step();
		}

		public void Move(float dx, float dy)
		{
			mFingerPos += new Vector2(dx, dy);
			UICamera.Move(mFingerPos);
			Step();
		}

		public void Release()
		{
			UICamera.Release();
			mPressed = null;
			Step();
		}

		public void Tap(string path, string at = null)
		{
			Press(path, at);
			Release();
		}

		public void Drag(string path, float dx, float dy, int steps, string at = null)
		{
			Press(path, at);
			steps = Math.Max(1, steps);
			for (int i = 0; i < steps; i++) Move(dx / steps, dy / steps);
			Release();
		}

		/// <summary>Two fingers at the object's screen point move apart by d pixels (closer when d is negative).</summary>
		public void Pinch(string path, float d, int steps)
		{
			Vector2 c = ScreenPointOf(Require(path));
			float half = 50f;
			Engine.SetTouches(new Touch[] {
				new Touch(0, c - new Vector2(half, 0f), Vector2.zero, TouchPhase.Began),
				new Touch(1, c + new Vector2(half, 0f), Vector2.zero, TouchPhase.Began) });
			Step();
			steps = Math.Max(1, steps);
			Vector2 step = new Vector2(d / steps * 0.5f, 0f);
			for (int i = 1; i <= steps; i++)
			{
				float h = half + d * 0.5f * i / steps;
				Engine.SetTouches(new Touch[] {
					new Touch(0, c - new Vector2(h, 0f), -step, TouchPhase.Moved),
					new Touch(1, c + new Vector2(h, 0f), step, TouchPhase.Moved) });
				Step();
			}
			float e = half + d * 0.5f;
			Engine.SetTouches(new Touch[] {
				new Touch(0, c - new Vector2(e, 0f), Vector2.zero, TouchPhase.Ended),
				new Touch(1, c + new Vector2(e, 0f), Vector2.zero, TouchPhase.Ended) });
			Step();
		}
	}
}
