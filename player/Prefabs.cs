// The host's prefabs: the ones whose own scripts or named children a job needs, built in the
// plainest form. Every other prefab, texture, atlas or clip that the game loads is a blank
// placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class Prefabs
	{
		/// <summary>The candy colours: the game compares the first 7 characters of a sprite name as the colour.</summary>
		static readonly string[] Colours = { "candyRd", "candyBl", "candyGr", "candyYe", "candyPu", "candyOr" };

		/// <summary>The four candy atlases: plain, striped and wrapped per colour, and the bomb.</summary>
		static readonly Dictionary<string, string[]> AtlasSprites = new Dictionary<string, string[]>
		{
			{ "ImageAtlas", Colours },
			{ "ImageAtlasUpgraded", Colours.Select(c => c + "_striped").ToArray() },
			{ "ImageAtlasUpgradedWrapper", Colours.Select(c => c + "_wrapped").ToArray() },
			{ "ImageAtlasBomb", new[] { "bombCandy" } },
		};

		public static void Register()
		{
			foreach (var a in AtlasSprites)
			{
				string[] sprites = a.Value;
				EngineHost.RegisterPrefab("Atlas/" + a.Key, () =>
				{
					GameObject go = new GameObject(a.Key);
					go.AddComponent<UIAtlas>().spriteNames.AddRange(sprites);
					return go;
				});
			}
			EngineHost.RegisterPrefab("Candy", () => Cell("Candy", Atlas("ImageAtlas")));
		}

		public static UIAtlas Atlas(string name)
		{
			return Resources.Load<GameObject>("Atlas/" + name).GetComponent<UIAtlas>();
		}

		/// <summary>A board cell: Row, its sprite, a box collider one unit wide once the board scales it, tag "Candy".</summary>
		public static GameObject Cell(string name, UIAtlas atlas)
		{
			GameObject go = new GameObject(name);
			go.tag = "Candy";
			go.AddComponent<UISprite>().atlas = atlas;
			go.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
			go.AddComponent<Row>();
			return go;
		}
	}
}
