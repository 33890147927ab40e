/*
 * Lazily created singleton that builds flat quad meshes for weapon sectors and keeps each one for
 * reuse. GetSectorDivided derives a split angle and passes it to GetSector. GetSector walks a
 * four-level dictionary keyed by near radius, far radius, angle and split angle, and creates any
 * missing level. It calls GenerateMesh only when the final key is missing, so every caller with
 * the same key shares one Mesh.
 */
using UnityEngine;

using System.Collections.Generic;

namespace DrataVia {
	public class SectorMeshCache {
		private static SectorMeshCache instance = null;
		private Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<int, Mesh>>>> mapNear = new Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<int, Mesh>>>>();

		private SectorMeshCache() { }


		public static SectorMeshCache Instance {
			get {
				if (instance == null) {
					instance = new SectorMeshCache();
				}

				return instance;
			}
		}

		public Mesh GetSectorDivided(int nearRadius, int farRadius, int angle, int width, int division) {
			// Integer division: angle 90 with division 10 gives a split angle of 9; a division of
			// 0 throws DivideByZeroException.
			return GetSector(nearRadius, farRadius, angle, width, angle / division);
		}

		public Mesh GetSector(int nearRadius, int farRadius, int angle, float width, int splitAngle) {
			// Width is not part of the cache key. The first width seen for a key decides the mesh
			// returned for that key afterwards.
			if (width == 0) width = 20f;
			Dictionary<int, Dictionary<int, Dictionary<int, Mesh>>> mapFar;


			if (!this.mapNear.TryGetValue(nearRadius, out mapFar)) {
				mapFar = new Dictionary<int, Dictionary<int, Dictionary<int, Mesh>>>();
				this.mapNear.Add(nearRadius, mapFar);
			}

			Dictionary<int, Dictionary<int, Mesh>> mapAngle;

			if (!mapFar.TryGetValue(farRadius, out mapAngle)) {
				mapAngle = new Dictionary<int, Dictionary<int, Mesh>>();
				mapFar.Add(farRadius, mapAngle);
			}

			Dictionary<int, Mesh> mapSplitAngle;

			if (!mapAngle.TryGetValue(angle, out mapSplitAngle)) {
				mapSplitAngle = new Dictionary<int, Mesh>();
				mapAngle.Add(angle, mapSplitAngle);
			}

			Mesh result;

			
			if (!mapSplitAngle.TryGetValue(splitAngle, out result)) {
				// The full width is halved here because GenerateMesh places its vertices at
				// ±width.
				result = GenerateMesh(nearRadius, farRadius, (float)width * 0.5f, splitAngle);
				mapSplitAngle.Add(splitAngle, result);
			}
			
			return result;
		}

		private Mesh GenerateMesh(int nearRaduis, int farRadius, float width, int splitAngle) {
			Mesh result = new Mesh();
			// Rectangle on the XZ plane from z = 0 to z = farRadius. For example, width 20 becomes
			// a half-width of 10, so x spans -10 to 10.
			result.vertices = new Vector3[] {
				new Vector3(-width, 0, 0),
				new Vector3(width, 0, 0),
				new Vector3(width, 0, farRadius),
				new Vector3(-width, 0, farRadius)
			};
			result.uv = new Vector2[] {
				new Vector2(0, 0),
				new Vector2(0, 1),
				new Vector2(1, 1),
				new Vector2(1, 0)
			};
			// Two triangles, 0-1-2 and 0-2-3, cover the rectangle.
			result.triangles = new int[] {
				0, 1, 2,
				0, 2, 3
			};

			result.RecalculateNormals();
			result.RecalculateBounds();
			result.RecalculateNormals();
			result.RecalculateTangents();

			return result;
		}
	}
}
