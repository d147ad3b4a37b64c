/*
 * Builds timed powerups from a table of definitions read from an XML resource and keyed by powerup
 * type, so PowerupDefs must be filled (for example from LoadDefinitions) before any instance is
 * made. The constructor looks up the definition and the profile's level for the type, works out
 * the duration, and creates a timer with End as its callback. Start and End call the methods named
 * in the definition by reflection on this object, and those methods switch run flags, effects and
 * sounds on and off in pairs. The timer only advances through Update while the powerup is active.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using UnityEngine;
using Random = UnityEngine.Random;

public class Powerup {
	private PowDef mDef;
	public float mDuration;
	private int mLevel;
	public static Dictionary<ePowerupType, PowDef> PowerupDefs;
	
	public ePowerupType mType;
	public InGameTimer mTimer;
	protected bool mIsActive;

	public Powerup(ePowerupType type) {
		this.mType = type;
		this.mDef = PowerupDefs[type];
		this.mLevel = Game.profile.GetPowerupLevel(this.mType);

		// The duration has to exist before the timer is created, because the timer is built with
		// it.
		this.mDuration = this.GetDuration(this.mLevel);
		this.mTimer = new InGameTimer(this.mDuration, new InGameTimer.DelFunction(this.End));
		this.mTimer.Resume();
		// This is cleared before Start so that the start hook runs while still inactive
		// (InvulnerabilityStart checks it) and so that Activate's guard lets the first activation
		// through.
		this.mIsActive = false;
		this.Start();	
	}

	/// <summary>
	/// Each level adds three seconds to the base duration, and an active promo doubles the total;
	/// e.g. base 5 at level 2 gives 3*2+5 = 11, or 22 for a magnet while its promo is on.
	/// </summary>
	public float GetDuration(int curLevel) {
		float durationMultiplier = 1f;
		if (mType == ePowerupType.magnet && Game.profile.BribeRixPromoGrippyGlovesActive()) {
			durationMultiplier = 2f;
		} else if (mType == ePowerupType.jumpShoes && Game.profile.BribeRixPromoJumpyShoesActive()) {
			durationMultiplier = 2f;
		}
		return (curLevel * 3f + this.mDef.mBaseDuration) * durationMultiplier;
	}

	public void Update() {
		if (this.mIsActive) {
			this.mTimer.Update();
		}
	}

	/// <summary>
	/// Returns the remaining share of the timer, not seconds; e.g. 3 left of 12 gives 0.25.
	/// </summary>
	public float TimeRemaining() {
		return (this.mTimer.TimeRemaining() / this.mTimer.GetDuration());
	}

	public void Reset() {
		this.mTimer.Reset();
	}

	/// <summary>
	/// The definition's start hook runs first, then non-consumables activate at once; consumables
	/// stay inactive, and their timer does not tick, until Activate is called.
	/// </summary>
	public void Start() {
		if (!string.IsNullOrEmpty(this.mDef.Start)) {
			// Looking the method up on the runtime type lets the definition name public methods of
			// a subclass as well.
			MethodInfo info = base.GetType().GetMethod(this.mDef.Start);
			info.Invoke(this, null);
		}
		if (this.IsActivateOnPickup()) {
			this.Activate();
		}
	}

	public void End() {
		if (!string.IsNullOrEmpty(this.mDef.End)) {
			MethodInfo info = base.GetType().GetMethod(this.mDef.End);
			if (info != null) {
				info.Invoke(this, null);
			}
		}
		this.Deactivate();
	}

	public virtual void Activate() {
		if (!this.mIsActive) {
			this.mIsActive = true;
			Game.soundMedium.Play("pickup");
			// Invulnerability always cheers, and other powerups cheer half the time; the integer
			// Range excludes its upper bound, so the clip is cheer1 or cheer2.
			if ((this.mType == ePowerupType.invulnerability) || (UnityEngine.Random.value < 0.5f)) {
				Game.soundSoft.Play("cheer" + UnityEngine.Random.Range(1, 3));
			}
		}
	}

	public virtual void Deactivate() {
		// Burgers end without the end-of-powerup sound.
		if (this.mType != ePowerupType.burger) {
			Game.soundSoft.Play("endPowerup");
		}
		this.mIsActive = false;
	}

	public virtual ePickupType GetPickupType() {
		// Maps by member name, so Enum.Parse throws if ePickupType has no member spelled like this
		// powerup type.
		return (ePickupType)System.Enum.Parse(typeof(ePickupType), mType.ToString());
	}

	public virtual bool IsActivateOnPickup() {
		return !this.mDef.mConsumable;
	}

	public void FootballStart() {
		Game.run.ThrowFootball(this.mDuration, 30f);
	}

	public void MagnetStart() {
		Game.announcer.Gloves(0.5f);
		Game.run.magnet = true;
		GameObject obj = GameObject.Find("gloveLoveFX");
		obj.particleSystem.enableEmission = true;
		Game.soundLooping.PlayLooping("magnetLoop");
	}

	/// <summary>
	/// Undoes MagnetStart: clears the flag, stops the glove particles and stops the looping
	/// channel.
	/// </summary>
	public void MagnetEnd() {
		Game.run.magnet = false;
		GameObject obj = GameObject.Find("gloveLoveFX");
		obj.particleSystem.enableEmission = false;
		Game.soundLooping.StopLooping();
	}

	public void DoublePowerupStart() {
		Game.run.score.ActivateYardDoubler();
	}

	public void DoublePowerupEnd() {
		Game.run.score.DeactivateYardDoubler();
	}

	public void InvulnerabilityStart() {
		if (!this.mIsActive) {
			Game.run.SetInvulnerabilityAnimation();
			Game.run.invulnerability = true;
			Game.run.SetPowerupSpeed(1.5f);
			GameObject obj = GameObject.Find("invulnerabilityFX");
			obj.particleSystem.enableEmission = true;
			Game.soundLoud.Play("fireStart");
			Game.announcer.Invulnerability(0.5f);
			Game.soundLooping.PlayLooping("fireLoop");
			Game.run.SetRunnerInvulnerablePropsTarget(1f);
		}
	}

	public void InvulnerabilityEnd() {
		Game.run.invulnerability = false;
		Game.run.ClearRunStateAnimation();
		Game.run.ResetRunnerInvulnerableProps();
		Game.soundLooping.StopLooping();
	}

	public void JumpShoesStart() {
		Game.announcer.Boots(0.5f);
		// Raises the jump force while the shoes are on; JumpShoesEnd puts back the configured
		// default.
		Game.run.jumpForce = 14.5f;
		Game.run.jumpShoes = true;
		GameObject obj = GameObject.Find("jumpFXR");
		TrailRenderer renderer = obj.renderer as TrailRenderer;
		// A trail time above zero makes both foot trails visible, and JumpShoesEnd sets it back to
		// 0 to hide them.
		renderer.time = 0.5f;
		obj = GameObject.Find("jumpFXL");
		renderer = obj.renderer as TrailRenderer;
		renderer.time = 0.5f;
		Game.run.SetJumpShoesAnimation();
	}

	public void JumpShoesEnd() {
		Game.run.jumpForce = GameConfig.sJumpForce;
		Game.run.jumpShoes = false;
		GameObject obj = GameObject.Find("jumpFXR");
		TrailRenderer renderer = obj.renderer as TrailRenderer;
		renderer.time = 0f;
		obj = GameObject.Find("jumpFXL");
		renderer = obj.renderer as TrailRenderer;
		renderer.time = 0f;
		Game.run.ClearJumpShoesAnimation();
	}

	public static Dictionary<ePowerupType, PowDef> LoadDefinitions() {
		Dictionary<ePowerupType, PowDef> dictionary = new Dictionary<ePowerupType, PowDef>();
		TextAsset asset = Resources.Load("Data/PowerupDefinitions", typeof(TextAsset)) as TextAsset;
		XmlDocument document = new XmlDocument();
		document.LoadXml(asset.text);
		XmlElement documentElement = document.DocumentElement;
		// Each child of the root element is one powerup; its name attribute must parse to an
		// ePowerupType, and its stats child holds the numeric and flag attributes.
		foreach (XmlElement element in documentElement) {
			ePowerupType key = (ePowerupType) Enum.Parse(typeof(ePowerupType), element.GetAttribute("name"));
			XmlElement stats = element["stats"];
			PowDef def = new PowDef {
				mLabel = stats.GetAttribute("mLabel"),
			        mBaseDuration = float.Parse(stats.GetAttribute("mBaseDuration")),
			        mHasLevel = bool.Parse(stats.GetAttribute("mHasLevel")),
			        mConsumable = bool.Parse(stats.GetAttribute("mConsumable"))
			};
			// An empty or missing Start or End attribute leaves the PowDef default, which the
			// string.IsNullOrEmpty checks in Start and End skip.
			if (!string.IsNullOrEmpty(stats.GetAttribute("Start"))) {
				def.Start = stats.GetAttribute("Start");
			}
			if (!string.IsNullOrEmpty(stats.GetAttribute("End"))) {
				def.End = stats.GetAttribute("End");
			}
			// A powerup name that appears twice makes Add throw.
			dictionary.Add(key, def);
		}
		return dictionary;
	}

}
