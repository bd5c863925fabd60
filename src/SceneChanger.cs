using UnityEngine;

/// <summary>
/// The scene's weather: WeatherCtrl's presets, and the snow stopped while the bus is under cover
/// (NoRainTrigger). The snow particles (SnowCtrl) toggle on each "ToggleParticle", so every stop
/// is followed by a start.
/// </summary>
public class SceneChanger : WeatherCtrl {
	public void StopRain(){
		NotificationCenter.DefaultCenter.PostNotification (this, "ToggleParticle");
	}
	public void StartRain(){
		NotificationCenter.DefaultCenter.PostNotification (this, "ToggleParticle");
	}
}
