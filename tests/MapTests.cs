/*
 * Checks the map screen's decoration scripts: the flying bird, the space bot flying named iTween
 * paths, the fish-coin button, the ping-pong rotation and the random image picker. Each object is
 * built by hand on a reset host, with only the components its script reads. Frames are stepped at
 * a fixed dt, so frame counts turn into exact times. Random behaviour is checked through ranges
 * and through what every outcome must share, not through exact values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests {
	/// <summary>
	/// 1/16 s = 0.0625 is exact in binary, so summed frame times stay exact.
	/// </summary>
	const float dt = 1f / 16;

	[Fact]
	public void BirdFlapsAndFliesEachPassFromARandomSpotInItsBox() {
		Host.Reset();
		GameObject bird = new GameObject("MapBird");
		bird.transform.position = new Vector3(10, 5, 1);
		tk2dSprite sprite = bird.AddComponent<tk2dSprite>();
		MapBirdFlyScript fly = bird.AddComponent<MapBirdFlyScript>();
		fly.Image1 = "MapBirdLeftWing";
		fly.Image2 = "MapBirdRightWing";
		// 0.25 s at 1/16 s per frame is 4 frames per wing image.
		fly.flapDelay = 0.25f;
		// Each pass covers 16 in x and 4 in y. A pass starts from a 4 x 2 box around (10, 5),
		// which is the 8..12 by 4..6 checked below. Pass times of 1 to 3 s match TravalTime 2 plus
		// or minus 1.
		fly.TravalX = 16;
		fly.TravalY = 4;
		fly.SpawnWidth = 4;
		fly.SpawnHeight = 2;
		fly.TravalTime = 2;
		fly.plusOrMinus = 1;
		// The first pass is left out: its tween, started in Start, already steps in that frame.
		Vector3 spawn = Vector3.zero, last = Vector3.zero;
		float passStart = 0;
		int passes = -1;
		for (int frame = 1; frame <= 240; frame++) {
			Host.Frame(dt);
			Vector3 at = bird.transform.position;
			if (frame >= 5) { // started at frame 1, a flap each 4 frames
				// For example, frames 5 to 8 give (frame - 1) / 4 = 1, which is odd, so Image2
				// shows there.
				Assert.Equal(sprite.GetSpriteIdByName((frame - 1) / 4 % 2 == 1 ? fly.Image2 : fly.Image1), sprite.spriteId);
			}
			// A step back in x means the bird jumped to a new spawn spot. Because passes starts at
			// -1, the first jump is not timed.
			if (at.x < last.x) {
				if (++passes > 0) {
					// The pass lasted its time (within a frame), and a frame before its end the bird was that share of the way.
					float time = Time.time - passStart;
					Assert.InRange(time, 1, 3 + dt);
					// With a 2 s pass, the last frame before the jump is at 1.9375 s, so at least
					// 0.96875 of the 16 was covered.
					Assert.InRange((last.x - spawn.x) / 16, (time - dt) / time, 1);
				}
				Assert.InRange(at.x, 8, 12);
				Assert.InRange(at.y, 4, 6);
				spawn = at;
				passStart = Time.time;
			}
			if (passes >= 0) {
				// Holding dx * 4 = dy * 16 keeps the bird on the 16:4 line from its spawn spot.
				Assert.Equal(0, (at.x - spawn.x) * 4 - (at.y - spawn.y) * 16, 3);
			}
			Assert.Equal(1, at.z);
			last = at;
		}
		// 240 frames of 1/16 s make 15 s. Passes of 1 to 3 s give between 4 and 15 counted ones.
		Assert.InRange(passes, 4, 15);
	}

	[Fact]
	public void SpaceBotWaitsUntilOpaqueThenFliesRandomPathsFromWhereItIsAndRests() {
		Host.Reset();
		// The paths are registered by name through iTweenPath objects. The bot flies each path as
		// an offset from wherever it is.
		Vector3[] hop = { new Vector3(0, 0, 0), new Vector3(3, 4, 0) };
		Vector3[] loop = { new Vector3(10, 10, 0), new Vector3(10, 16, 0), new Vector3(13, 16, 0) };
		foreach (Vector3[] nodes in new[] { hop, loop }) {
			iTweenPath path = new GameObject("path").AddComponent<iTweenPath>();
			path.pathName = nodes == hop ? "BotHop" : "BotLoop";
			path.nodes.AddRange(nodes);
		}
		GameObject bot = new GameObject("SpaceBot");
		bot.transform.position = new Vector3(1, 2, 5);
		tk2dSprite botImage = bot.AddComponent<tk2dSprite>();
		// At half alpha the bot must not start.
		botImage.color = new Color(1, 1, 1, 0.5f);
		GameObject boosters = new GameObject("Boosters");
		boosters.transform.parent = bot.transform;
		ParticleEmitter flame = boosters.AddComponent<ParticleEmitter>();
		MapSpaceBotScript spaceBot = bot.AddComponent<MapSpaceBotScript>();
		spaceBot.boosters = boosters.AddComponent<tk2dSprite>();
		spaceBot.pathNames = new[] { "BotHop", "BotLoop" };
		spaceBot.tweenTimes = new[] { 2f, 4f };

		// Runs frames until the boosters are on (or off); returns the time taken.
		System.Func<bool, float> until = iOn => {
			float from = Time.time;
			Vector3 at = bot.transform.position;
			do {
				Host.Frame(dt);
				Assert.Equal(spaceBot.boosters.color.a == 1, flame.emit);
				if (iOn) {
					Assert.True(bot.transform.position == at);
				}
			} while (spaceBot.boosters.color.a != (iOn ? 1 : 0) && Time.time < 60);
			return Time.time - from;
		};
		// 4 s at half alpha: the boosters stay off and the bot stays put.
		Host.Run(4, dt);
		Assert.Equal(0, spaceBot.boosters.color.a);
		Assert.False(flame.emit);
		Assert.True(bot.transform.position == new Vector3(1, 2, 5));
		botImage.color = Color.white;
		Assert.InRange(until(true), dt, 3);
		for (int flight = 0; flight < 3; flight++) {
			Vector3 start = bot.transform.position;
			// GetPath returns the chosen path shifted to start at the bot. The path whose first
			// node is the bot's position is therefore the one being flown.
			string pathName = spaceBot.pathNames.Single(iName => iTweenPath.GetPath(iName)[0] == start);
			Vector3[] nodes = pathName == "BotHop" ? hop : loop;
			// A flight lasts its tweenTime and ends at the start plus the path's end offset. For
			// example, the hop from (1, 2, 5) ends at (4, 6, 5).
			Assert.Equal(pathName == "BotHop" ? 2 : 4, until(false), 3);
			Assert.True(bot.transform.position == nodes[nodes.Length - 1] - nodes[0] + start);
			float rest = until(true);
			// The rest between flights is a whole number of seconds from 3 to 9.
			Assert.Equal(Mathf.Round(rest), rest, 3);
			Assert.InRange(rest, 3, 9);
		}
	}

	[Fact]
	public void FishCoinButtonSaysHello() {
		Host.Reset();
		MapFishCoinCollection fishCoin = new GameObject("FishCoin").AddComponent<MapFishCoinCollection>();
		fishCoin.button = new GameObject("Button").AddComponent<tk2dButton>();
		// The frame lets the script start before the press. No log appears until the button is
		// pressed.
		Host.Frame();
		Assert.Empty(Host.Logs);
		fishCoin.button.Press();
		Assert.Equal(new[] { "Log: Hello" }, Host.Logs);
	}

	[Fact]
	public void PingPongRotationSwingsOutAndBackWithItsEasing() {
		Host.Reset();
		GameObject sign = new GameObject("sign");
		sign.transform.localEulerAngles = new Vector3(0, 0, 10);
		PingPongRotationScript pingPong = sign.AddComponent<PingPongRotationScript>();
		pingPong.rotateAmount = new Vector3(0, 0, 40);
		pingPong.easingType = EZAnimation.EASING_TYPE.QuadraticOut;
		// A swing starts each 9 frames, the first in frame 1 (its tween steps from the next frame on); half way through,
		// QuadraticOut has done three quarters of it.
		int[] frames = { 5, 9, 13, 17, 22, 26 };
		float[] angles = { 40, 50, 20, 10, 40, 50 };
		for (int frame = 1; frame <= 26; frame++) {
			Host.Frame(dt);
			// IndexOf gives -1 for frames that are not checked.
			int i = System.Array.IndexOf(frames, frame);
			if (i >= 0) {
				Assert.Equal(angles[i], sign.transform.localEulerAngles.z, 2);
			}
		}
	}

	[Fact]
	public void RandomImageIsOneOfTheImagesOrWeightedAndMismatchedWeightsChangeNothing() {
		Host.Reset();
		string[] blood = { "Blood1", "Blood2", "Blood3" };
		tk2dSprite[] plain = new tk2dSprite[40], weighted = new tk2dSprite[40];
		for (int i = 0; i < 40; i++) {
			// Weights 1:0:3 over the three images, across 40 sprites each.
			plain[i] = Randomized(blood, false, null);
			weighted[i] = Randomized(blood, true, new[] { 1f, 0f, 3f });
		}
		// One weight for three images: the picker logs an error and leaves spriteId at 5.
		tk2dSprite mismatched = Randomized(blood, true, new[] { 1f });
		mismatched.spriteId = 5;
		// Each RandomizeImageScript picks in its first frame.
		Host.Frame();
		int[] ids = blood.Select(iName => plain[0].GetSpriteIdByName(iName)).ToArray();
		// All three images show among the 40 plain picks, and nothing else does.
		Assert.All(ids, iId => Assert.Contains(plain, iSprite => iSprite.spriteId == iId));
		Assert.All(plain, iSprite => Assert.Contains(iSprite.spriteId, ids));
		int[] counts = ids.Select(iId => weighted.Count(iSprite => iSprite.spriteId == iId)).ToArray();
		Assert.Equal(40, counts.Sum());
		Assert.Equal(0, counts[1]);
		// The weight-0 image is never picked. The weight-1 image comes up at least once but less
		// often than the weight-3 one.
		Assert.InRange(counts[0], 1, counts[2] - 1);
		Assert.Equal(5, mismatched.spriteId);
		// The mismatch error is the only log line.
		Assert.Equal(new[] { "Error: allImage.Length != imageWeight.Length. Please check prefab settings." }, Host.Logs);
	}

	/// <summary>
	/// The sprite is added before the randomizer. The fields are set after AddComponent, which is
	/// still before the script's Start runs on the next frame.
	/// </summary>
	static tk2dSprite Randomized(string[] iImages, bool iWeighted, float[] iWeights) {
		GameObject decor = new GameObject("decor");
		tk2dSprite sprite = decor.AddComponent<tk2dSprite>();
		RandomizeImageScript randomize = decor.AddComponent<RandomizeImageScript>();
		randomize.allImage = iImages;
		randomize.weighted = iWeighted;
		randomize.imageWeight = iWeights;
		return sprite;
	}
}
