public class SaveLoad {
    public static void WriteSaveFile(string iFileName, SaveFile iSaveFile) {
    }
}
