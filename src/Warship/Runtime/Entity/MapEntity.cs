/*
 * Tracks ship positions on the map by player id, each wrapped in a ShipPosition that checks moves
 * against a speed limit.
 */
using Warship.Runtime.Entity.Plain;
using System.Collections.Generic;

namespace Warship.Runtime.Entity {
	/// <summary>
	/// MapEntity.
	/// </summary>
	public class MapEntity {
		private readonly Dictionary<int, ShipPosition> _playersPosition;

		public MapEntity() {
			_playersPosition = new Dictionary<int, ShipPosition>();
		}

		public int PlayerCount { get { return _playersPosition.Count; } }

		public void AddPlayer(int playerId, Position pos) {
			// Dictionary.Add throws if the player id is already present.
			_playersPosition.Add(playerId, new ShipPosition(pos.X, pos.Y));
		}

		public Position GetPlayer(int playerId) {
			return _playersPosition.ContainsKey(playerId) == false ? null : _playersPosition[playerId].GetPosition();
		}

		public void RemovePlayer(int playerId) {
			if (_playersPosition.ContainsKey(playerId)) {
				_playersPosition.Remove(playerId);
			}
		}

		public void MovePlayer(int playerId, ushort maxSpeed, Position pos) {
			// Throws for an unknown player id; the accept or reject result of Move is discarded.
			_playersPosition[playerId].Move(pos, 0, maxSpeed);
		}

	}
}
