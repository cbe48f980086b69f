/* Stand-in for the Unity engine: ParticleSystem (the legacy property API) and its Particle. Nothing
 * is drawn, but particles are counted: Emit and a playing system (10 a second, at most 1000 alive)
 * add particles with the start settings, and each fixed step ages them, moves them by their
 * velocity (5 units a second along the system's forward) and removes the dead. A system plays for
 * its duration (looping or not), plays on its own when it becomes active if playOnAwake is set, and
 * is stopped and cleared when it becomes inactive. Play, Stop, Pause, Clear and Simulate act on child systems too unless told not to. */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum ParticleSystemSimulationSpace {
		Local = 0,
		World = 1
	}

	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position { get; set; }

			public Vector3 velocity { get; set; }

			/// Rotation in degrees.
			public float rotation { get; set; }

			public float size { get; set; }

			public Color32 color { get; set; }

			public float startLifetime { get; set; }

			/// Seconds left to live.
			public float lifetime { get; set; }

			public uint randomSeed { get; set; }
		}

		enum State { Stopped, Playing, Paused }

		static readonly List<ParticleSystem> live = new List<ParticleSystem>();
		static uint nextSeed = 1;
		const float StartSpeed = 5f;
		const float EmittedPerSecond = 10f;
		const int MostParticles = 1000;

		float durationValue = 5f;

		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		/// Start rotation in radians.
		public float startRotation { get; set; }
		public bool enableEmission { get; set; } = true;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public ParticleSystemSimulationSpace simulationSpace { get; set; } = ParticleSystemSimulationSpace.Local;

		[NonSerialized]
		List<Particle> particles = new List<Particle>();
		[NonSerialized]
		State state;
		[NonSerialized]
		float playTime;
		[NonSerialized]
		float emitDebt;
		[NonSerialized]
		bool seenActive;

		static ParticleSystem() {
			Engine.FixedStep += StepAll;
			Engine.Resetting += live.Clear;
		}

		public ParticleSystem() {
			live.Add(this);
		}

		static void StepAll() {
			foreach (ParticleSystem system in live.ToArray()) {
				if (IsNull(system)) {
					live.Remove(system);
					continue;
				}
				system.Sync();
				if (system.seenActive) {
					system.Advance(Time.fixedDeltaTime);
				}
			}
		}

		// Plays a playOnAwake system that became active; stops and clears one that became inactive.
		void Sync() {
			bool active = awakened && !IsNull(this) && ownerObject != null && !ownerObject.isAsset && ownerObject.activeInHierarchy;
			if (active == seenActive) {
				return;
			}
			seenActive = active;
			if (active) {
				if (playOnAwake && state != State.Playing) {
					Restart();
					state = State.Playing;
				}
			} else {
				particles.Clear();
				state = State.Stopped;
				playTime = 0f;
			}
		}

		void Restart() {
			playTime = 0f;
			emitDebt = 0f;
		}

		// Moves the system on by dt seconds of its own time.
		void Advance(float dt) {
			if (state == State.Paused || dt <= 0f) {
				return;
			}
			for (int i = particles.Count - 1; i >= 0; i--) {
				Particle p = particles[i];
				p.lifetime -= dt;
				if (p.lifetime <= 0f) {
					particles.RemoveAt(i);
					continue;
				}
				p.position += p.velocity * dt;
				particles[i] = p;
			}
			if (state != State.Playing) {
				return;
			}
			if (enableEmission && (loop || playTime < duration)) {
				emitDebt += EmittedPerSecond * dt;
				int count = (int)emitDebt;
				emitDebt -= count;
				EmitSelf(count);
			}
			playTime += dt;
			if (playTime >= duration) {
				if (loop) {
					playTime = duration > 0f ? Mathf.Repeat(playTime, duration) : 0f;
				} else if (particles.Count == 0) {
					state = State.Stopped;
					playTime = 0f;
				} else {
					playTime = duration;
				}
			}
		}

		void EmitSelf(int count) {
			for (int i = 0; i < count && particles.Count < MostParticles; i++) {
				Particle p = new Particle();
				bool world = simulationSpace == ParticleSystemSimulationSpace.World && transform != null;
				p.position = world ? transform.position : Vector3.zero;
				p.velocity = (world ? transform.rotation * Vector3.forward : Vector3.forward) * StartSpeed;
				p.rotation = startRotation * Mathf.Rad2Deg;
				p.size = startSize;
				p.color = startColor;
				p.startLifetime = startLifetime;
				p.lifetime = startLifetime;
				p.randomSeed = nextSeed++;
				particles.Add(p);
			}
		}

		IEnumerable<ParticleSystem> Systems(bool withChildren) {
			if (withChildren && ownerObject != null) {
				return GetComponentsInChildren<ParticleSystem>(true);
			}
			return new[] { this };
		}

		/// Length of one play, in seconds.
		public float duration {
			get { return durationValue; }
		}

		/// Time into the current play, in seconds.
		public float time {
			get {
				Sync();
				return playTime;
			}
			set { playTime = Mathf.Max(0f, value); }
		}

		public bool isPlaying {
			get {
				Sync();
				return state == State.Playing;
			}
		}

		public bool isStopped {
			get {
				Sync();
				return state == State.Stopped && particles.Count == 0;
			}
		}

		public int particleCount {
			get {
				Sync();
				return particles.Count;
			}
		}

		public void Play(bool withChildren = true) {
			foreach (ParticleSystem system in Systems(withChildren)) {
				system.Sync();
				if (system.state == State.Stopped) {
					system.Restart();
				}
				system.state = State.Playing;
			}
		}

		public void Stop(bool withChildren = true) {
			foreach (ParticleSystem system in Systems(withChildren)) {
				system.Sync();
				system.state = State.Stopped;
				system.playTime = 0f;
			}
		}

		public void Pause(bool withChildren = true) {
			foreach (ParticleSystem system in Systems(withChildren)) {
				system.Sync();
				if (system.state == State.Playing) {
					system.state = State.Paused;
				}
			}
		}

		public void Clear(bool withChildren = true) {
			foreach (ParticleSystem system in Systems(withChildren)) {
				system.Sync();
				system.particles.Clear();
			}
		}

		/// Fast-forwards by t seconds (from the start if restart is set), then leaves the system paused.
		public void Simulate(float t, bool withChildren = true, bool restart = true) {
			foreach (ParticleSystem system in Systems(withChildren)) {
				system.Sync();
				if (restart) {
					system.particles.Clear();
					system.Restart();
				}
				system.state = State.Playing;
				float step = Time.fixedDeltaTime > 0f ? Time.fixedDeltaTime : 0.02f;
				for (float left = t; left > 0f; left -= step) {
					system.Advance(Mathf.Min(step, left));
				}
				system.state = State.Paused;
			}
		}

		public void Emit(int count) {
			Sync();
			EmitSelf(count);
		}

		/// Copies the live particles into the array; answers how many were copied.
		public int GetParticles(Particle[] particles) {
			Sync();
			int count = Math.Min(particles.Length, this.particles.Count);
			this.particles.CopyTo(0, particles, 0, count);
			return count;
		}

		/// Replaces the live particles with the first size entries of the array.
		public void SetParticles(Particle[] particles, int size) {
			Sync();
			this.particles.Clear();
			int count = Math.Min(Math.Min(size, particles.Length), MostParticles);
			for (int i = 0; i < count; i++) {
				this.particles.Add(particles[i]);
			}
		}
	}
}
