/*
 * Extension helpers over a particle system's emission module. Each module is a struct that writes
 * straight through to its system, so it can be changed without being reassigned.
 */
using System;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public static class ParticleSystemExtension
{
	public static void EnableEmission(this ParticleSystem particleSystem, bool enabled)
	{
		var emissionModule = particleSystem.emission;
		emissionModule.enabled = enabled;
	}

	public static float GetEmissionRate(this ParticleSystem particleSystem)
	{
		// Reads the emission rate through the legacy rate property and returns only its upper
		// constant.
		return particleSystem.emission.rate.constantMax;
	}

	/// <summary>
	/// Changes only the upper constant of the rate-over-time curve, then assigns it back so the
	/// change takes effect.
	/// </summary>
	public static void SetEmissionRate(this ParticleSystem particleSystem, float emissionRate)
	{
		var emissionModule = particleSystem.emission;
		var rate = emissionModule.rateOverTime;
		rate.constantMax = emissionRate;
		emissionModule.rateOverTime = rate;
	}
}
