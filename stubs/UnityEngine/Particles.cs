// Stand-in for Unity's particles (UnityEngine): ParticleSystem keeps whether it plays; the legacy MeshParticleEmitter
// keeps its emission rates and ParticleRenderer is a renderer; nothing is emitted.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class MeshParticleEmitter : Component
	{
		public float minEmission { get; set; }

		public float maxEmission { get; set; }
	}

	public class ParticleRenderer : Renderer
	{
	}
}
