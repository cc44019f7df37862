/*
 * Registers the Storyboard5 builder: the SB rig, the sb5 clip, the driver, eleven slides and the
 * props, with slide 9 in the rage container and the tree in its own holder.
 */
using UnityEngine;
using K = Host.SceneKit;
using S = Host.StoryboardKit;

namespace Host
{
	/// <summary>Storyboard5: eleven slides, the tree, the entranced beaver, the papers, the wedding and the rage, narrated by sb5.</summary>
	static class Storyboard5Scene
	{
		public static void Register()
		{
			Engine.RegisterScene("Storyboard5", Build);
		}

		static void Build()
		{
			SB sb = S.Sb();
			K.Add<Storyboard5Sounds>("Storyboard5Sounds", null, 0, 0).sb5 = K.Asset<AudioClip>("Audio/sb5");
			Storyboard5 s = K.Add<Storyboard5>("Storyboard5", null, 0, 0);
			s.sb = sb;
			Transform h = sb.storyHolder;
			Renderer[] r = s.storyboardRenderers = S.Slides(h, 11);
			// These load Storyboards/Slide5 and Storyboards/Slide7, the names Slides gave the
			// objects.
			S.Animate(r[5].gameObject);
			S.Animate(r[7].gameObject);
			s.jackRageContainer = K.Obj("JackRageContainer", h, 0, 0);
			r[9].transform.parent = s.jackRageContainer.transform;
			// The holder at z -1 plus Prop's own -1 puts the tree at -2, ahead of the props at -1.
			s.treeHolder = K.Obj("TreeHolder", h, 0, 0, -1);
			s.tree = S.Prop("Tree", s.treeHolder.transform);
			s.beavertrance = S.Prop("BeaverTrance", h);
			s.pinecone = S.Prop("Pinecone", h, 0, 2);
			// Emit starts off, so the pinecone sheds nothing until a script turns it on.
			s.pineParticle = K.Add<ParticleEmitter>("PineParticle", s.pinecone.transform, 0, 0);
			s.pineParticle.emit = false;
			s.paper = S.Animate(S.Prop("Paper", h));
			s.paper2 = S.Animate(S.Prop("Paper2", h));
			s.jillDeath = S.Animate(S.Prop("JillDeath", h));
			s.buckWedding = S.Prop("BuckWedding", h);
			s.buckWeddingAxe = S.Animate(S.Prop("BuckWeddingAxe", h));
			s.eyebg = S.Prop("EyeBg", h);
			s.eyeballs = S.Animate(S.Prop("Eyeballs", h));
		}
	}
}
