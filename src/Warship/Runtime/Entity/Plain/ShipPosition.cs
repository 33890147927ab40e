/*
 * Keeps one ship's position and last update time, and accepts a move only when its straight-line
 * speed stays within a limit.
 */
using System;

namespace Warship.Runtime.Entity.Plain {
	public class ShipPosition {
		private Position _position;
		private ushort _lastUpdateTime;

		public ShipPosition(short x, short y) : this(new Position(x,y)) {
		}

		public ShipPosition(Position startPos) {
			_position = startPos;
			_lastUpdateTime = 0;
		}

		public Position GetPosition() {
			return _position;
		}

		public bool Move(Position newPosition, ushort currentTime, ushort maxSpeed) {
			int timeDelta = currentTime - _lastUpdateTime;
			// The time is recorded even when the move is rejected.
			_lastUpdateTime = currentTime;
			double dist = System.Math.Sqrt(System.Math.Pow(newPosition.X - _position.X, 2) + System.Math.Pow(newPosition.Y - _position.Y, 2));
			// Moving from (0,0) to (3,4) over 1 unit of time gives speed 5, rejected at limit 4.
			// With zero elapsed time a real move gives infinity and is rejected, while no movement
			// gives NaN and is accepted.
			double speed = dist / timeDelta;
			if (speed > maxSpeed) {
				//speed hack detected
				return false;
			}

			_position = newPosition;
			return true;
		}
	}
}
