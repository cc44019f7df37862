/*
 * Drives particle weather: Awake records the rain streak length and infers the current weather
 * from whichever emitter is already emitting, ActiveWeather switches on the emitters for a chosen
 * type, and ChangeTime rescales rain streaks by a time fraction.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour {
	private WeatherType currWeatherType;
	public ParticleRenderer rainParticleRenderer;
	public ParticleEmitter rainParticleEmitter, snowParticleEmitter, leafParticleEmitter1, leafParticleEmitter2;
	private float rainDefaultParticleLength, rainMinLength = 3;
	
	private void Awake(){
		rainDefaultParticleLength = rainParticleRenderer.lengthScale;	
		
		// Rain wins over snow, and snow wins over leaves. If no emitter is active, the field keeps
		// its default value, None.
		if(rainParticleEmitter.emit) currWeatherType = WeatherType.Rain; 
		else if(snowParticleEmitter.emit) currWeatherType = WeatherType.Snow;
		else if(leafParticleEmitter1.emit || leafParticleEmitter2.emit) currWeatherType = WeatherType.Leaves;
	}
	
	public void ActiveWeather(WeatherType weatherType){
		currWeatherType = weatherType;
		
		if(currWeatherType==WeatherType.Rain){
			rainParticleEmitter.emit = true;
		}
		else if(currWeatherType==WeatherType.Snow){
			snowParticleEmitter.emit = true;
		}
		else if(currWeatherType==WeatherType.Leaves){
			leafParticleEmitter1.emit = true;
			leafParticleEmitter2.emit = true;
		}
	}
	
	public void ChangeTime(float timePercentage){
		if(currWeatherType==WeatherType.Rain){
			// Interpolates from rainMinLength toward the length captured in Awake. For example,
			// with a default of 10 and a fraction of 0.5, the result is 3 + 7 * 0.5 = 6.5.
			rainParticleRenderer.lengthScale = rainMinLength + (rainDefaultParticleLength-rainMinLength)*timePercentage;
		}
	}
	
	
	public enum WeatherType {
		None,
		Rain,
		Snow,
		Leaves
	};
}
