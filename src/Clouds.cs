/*
 * Spawns cloud prefabs into a parallax layer and recycles them as the camera moves.
 * SpawnStartClouds stacks clouds downward in 200-unit steps from one screen height above its start
 * line; ForceUpdate sets the layer to 0.6 of the camera position and shifts any cloud more than
 * 650 left of the camera by 1300. SetLayer and SetCamera must be called first.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Clouds : EmptyUpdatable {
	Camera camera;
	Transform layer;
	List<CloudController> clouds = new List<CloudController>();
	const float parallaxValue = 0.6f;

	public Clouds() : base()
	{

	}

	public void SpawnStartClouds(bool water)
	{
		float startY = water ? 0 : -Constants.SCREEN_HEIGHT * parallaxValue;
		float spawnY = Constants.SCREEN_HEIGHT + startY;

		float spawnX = 0;
		float currentX = 0;
		for (int i=0; i < 100; i++) {

			CreateCloud(new Vector3(spawnX, spawnY, parallaxValue));
			spawnY -= 200;

			// Redraws x in the range -1200 to 1200 until it is at least 300 from the previous
			// cloud's x.
			do {
				spawnX = UnityEngine.Random.Range(-1000, 1000f)*1.2f;
			} while(Mathf.Abs(currentX - spawnX) < 300f);
			currentX = spawnX;

			if (spawnY < -200+startY) {
				break;
			}
		}
	}

	public override void ForceUpdate (float dt)
	{
		base.ForceUpdate(dt);

		layer.transform.localPosition = new Vector3(camera.transform.localPosition.x, camera.transform.localPosition.y) *
			parallaxValue;

		foreach (CloudController cloud in clouds) {
			if (cloud.transform.localPosition.x + cloud.transform.parent.localPosition.x - camera.transform.localPosition.x < -650) {
				cloud.transform.Translate(1300, 0, 0);
			}
		}
	}

	public void SetCamera(Camera camera)
	{
		this.camera = camera;
	}

	public void SetLayer(Transform layer)
	{
		this.layer = layer;
	}

	void CreateCloud(Vector3 pos)
	{
		CloudController cloudObject = Utils.CreateResource("clouds/cloud_" + UnityEngine.Random.Range(1, 7), PlayState.GetInstance()).GetComponent<CloudController>();
		cloudObject.transform.SetParent(layer);

		cloudObject.transform.localPosition = pos;
		clouds.Add(cloudObject);
	}
}
