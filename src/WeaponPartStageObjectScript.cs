public class WeaponPartStageObjectScript : StageObjectScript {
}
