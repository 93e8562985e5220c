/*
 * A countdown that its owner must drive by calling update once per frame. It reports progress from
 * 0 to 1 through the update callback and fires the finished callback once when time runs out.
 */
using UnityEngine;

public class Timer {

	public delegate void Finished_Delegate();
	private float _time;
	private float _duration;
	private bool _enabled;
	private float _interpolation;
	public delegate void Update_Delegate(float interpolation);
	Finished_Delegate _finished_delegate;
	Update_Delegate _update_delegate;
	public Timer(float duration = 0) {
		_duration = duration;
		_enabled = false;
		_finished_delegate = null;
	}
	public Finished_Delegate finished_delegate {
		set {
			_finished_delegate = value;
		}
	}
	public Update_Delegate update_delegate {
		set {
			_update_delegate = value;
		}
	}
	public float interpolation {
		get {
			return _interpolation;
		}
		set {
			_interpolation = value;
		}
	}
	public float duration {
		get {
			return _duration;
		}
		set {
			_duration = value;
		}
	}
	public void update() {
		if(_enabled == false)
			return;
		_time -= Time.deltaTime;
		// Progress is elapsed time over duration: with a duration of 2 and 1.5 seconds left it is
		// 0.25. On the final frame the remaining time goes negative and the clamp holds progress
		// at 1.
		_interpolation = Mathf.Clamp( 1.0f - (_time/_duration), 0f, 1.0f);
		if(_interpolation > 1.0f)
			_interpolation = 1.0f;
		if(_update_delegate != null) {
			_update_delegate(_interpolation);
		}
		if(_time <= 0f) {
			if(_enabled == true) {
				_enabled = false;
				if(_finished_delegate != null) {
					_finished_delegate();
				}
			}
		}
	}
	public bool enabled() {
		return _enabled;
	}
	/// <summary>
	/// A zero or negative duration fires the finished callback at once and leaves the timer
	/// disabled, so update never reports progress for it.
	/// </summary>
	public void start() {
		if(_duration <= 0f) {
			if(_finished_delegate != null) {
				_finished_delegate();
			}
			return;
		}
		_time = _duration;
		_enabled = true;
		_interpolation = 0.0f;
	}
}
