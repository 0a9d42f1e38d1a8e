/*
 * Named indices for the project's physics layers, plus a mask test.
 */
using UnityEngine;

public class Layers  {

	public const int POST_PROCESSING = 8;
	public const int GROUND = 9;
	public const int HAND_INTERACTOR = 10;
	public const int HAND_BUMPER = 11;
	public const int INTERACTABLE = 12;
	public const int BODY = 13;
	public const int CAKE = 14;
	public const int GHOST_COLLIDER = 15;
	public const int FAKE_PARTICLE_HOLDER = 16;
	public const int FROSTING_PROJECTILE = 17;
	public const int CAKE_ONLY = 18;
	public const int UNDROPPED_CAKE = 19;
	public const int NONSPRAY_AREA = 20;

    public static bool CheckLayerMask(int layer, LayerMask layerMask) {
        // Tests the layer's bit; e.g. layer 9 is bit 512, which a mask value of 1536 contains.
        return (layerMask.value & (1 << layer)) != 0;
    }

}
