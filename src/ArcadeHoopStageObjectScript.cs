public class ArcadeHoopStageObjectScript : StageObjectScript {
	public void AttachBossToHoop() {
	}
}
