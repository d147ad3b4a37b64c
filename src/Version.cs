using UnityEngine;

public class Version {
    public static string bundleVersion = "1.1.9";
}
