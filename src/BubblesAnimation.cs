/*
 * Moves a bubble GameObject between an outside parent and a rocket parent, one frame at a time
 * through Update. PlayOutsideToRocket or PlayRocketToOutside resets the scale, position, parent
 * and timer, then picks the first state. Update sweeps x toward FARWEST, switches y and scale,
 * then sweeps x to the destination. Each phase ends once the shared _time passes 1, and states 13
 * and 23 mark the finish.
 */
using UnityEngine;

public sealed class BubblesAnimation
{
	private const float FARWEST = -900;
	
	private Vector3 _origpos;
	private Vector3 _tmppos;
	/// <summary>
	/// Local position of the rocket end of a flight, built with the starting z so the depth never
	/// changes.
	/// </summary>
	private Vector3 _rocketpos;
	private GameObject _actor;
	private GameObject _outsite;
	private GameObject _rocket;
	private float _time;
	/// <summary>
	/// 0 is idle; 11 and 12 are the two legs toward the rocket and 13 means finished there; 21, 22
	/// and 23 are the same steps for the way back outside.
	/// </summary>
	private int _state;
	
	private readonly Vector3 SIZE_SMALL  = new Vector3(0.3f, 0.3f, 0.3f);
	private readonly Vector3 SIZE_NORMAL = new Vector3(1.0f, 1.0f, 1.0f);
	
	public BubblesAnimation (GameObject pActor, GameObject pOutSide, GameObject pRocket)
	{
		this._actor 	= pActor;
		this._rocket 	= pRocket;
		this._outsite 	= pOutSide;
		
		_origpos = _actor.transform.localPosition;
		_rocketpos = new Vector3(200, 650, _origpos.z);
		
	}
	
	public void PlayOutsideToRocket () {
		_actor.transform.localScale = SIZE_NORMAL;
		_actor.transform.localPosition = _origpos;
		_actor.transform.SetParent(_outsite.transform, false);
		_tmppos = _origpos;
		_state = 11;
		_time = 0;
	}
	
	public void PlayRocketToOutside () {
		_actor.transform.localScale = SIZE_SMALL;
		_actor.transform.localPosition = _rocketpos;
		_actor.transform.SetParent(_outsite.transform, false);
		_tmppos = _rocketpos;
		_state = 21;
		_time = 0;
	}
	
	public bool Done { 
		get { return _state == 13 || _state == 23; } 
	}
	public bool Playing { 
		get { return _state != 13 && _state != 23 && _state != 0; } 
	}
	
	/// <summary>
	/// Adds scaled time and returns true once the total passes 1, resetting it to 0 for the next
	/// phase; with dt 0.016 and speed 1 it returns true on the 63rd frame (1.008). The frame that
	/// returns true applies no interpolation.
	/// </summary>
	private bool Step (float pDeltaTime, float pSpeed)
	{
		_time += pDeltaTime * pSpeed;
		if (_time > 1f) {
			_time = 0;
			return true;
		}
		return false;
	}
	
	public void Update () {
		float dt = Time.deltaTime;
		if (_state == 0 || _state == 13 || _state == 23) {
			return;
		}
		else if (_state == 11){
			Vector3 intermediate = _tmppos;
			if (Step(dt, 1.0f)) {
				_state = 12;
				_tmppos = _actor.transform.localPosition;
				_tmppos.y = _rocketpos.y;
				_actor.transform.localScale = SIZE_SMALL;
				return;
			}
			intermediate.x = Interpolation.LerpAnticipate(_tmppos.x, FARWEST, _time);
			_actor.transform.localPosition = intermediate;
		} else if (_state == 12) {
			Vector3 intermediate = _tmppos;
			if (Step(dt, 1.0f)) {
				_state = 13;
				// Clears x and y before reparenting with worldPositionStays false, so the bubble
				// lands on the rocket's local origin at full scale.
				intermediate.x = intermediate.y = 0;
				intermediate.z = _tmppos.z;
				_actor.transform.localPosition = intermediate;
				_actor.transform.localScale = Vector3.one;
				_actor.transform.SetParent(_rocket.transform, false);
				return;
			}
			intermediate.x = Interpolation.LerpDecelerate(_tmppos.x, _rocketpos.x,  _time);
			_actor.transform.localPosition = intermediate;
		}
		// Rocket to outsite
		else if (_state == 21) {
			Vector3 intermediate = _tmppos;
			if (Step(dt, 1.0f)) {
				_state = 22;
				_tmppos = _actor.transform.localPosition;
				_tmppos.y = _origpos.y;
				_actor.transform.localPosition = _tmppos;
				_actor.transform.localScale = SIZE_NORMAL;
				return;
			}
			intermediate.x = Interpolation.LerpDecelerate(_tmppos.x, FARWEST, _time);
			_actor.transform.localPosition = intermediate;
		} else if (_state == 22) {
			Vector3 intermediate = _tmppos;
			if (Step(dt, 1.0f)) {
				_state = 23;
				return;
			}
			intermediate.x = Interpolation.LerpOvershoot(FARWEST, _origpos.x, _time);
			_actor.transform.localPosition = intermediate;
		}
	}
}
