/*
 * Ship sails contract: Init takes a ShipView; other members set speed index, cutoff, texture and
 * color.
 */
using UnityEngine;
namespace DrataVia{
	public interface IShipSails{
        IShipSails Init(ShipView view);
		void SetSpeedIndex(int set);
		void SetCutoff(float value);
		Texture DefaultTexture{ get; }
		void SetTexture(Texture tex);
		void SetColor(Color sailsColor);
        void Update();
	}
}
