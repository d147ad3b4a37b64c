/*
 * Rebuilds track tile GameObjects from XML text assets under Resources/TrackData. LoadFromXML
 * parses one file and creates an empty container named after the root element. For each child
 * entry it instantiates the listed prefab, runs the Restore helpers to copy transform and
 * per-component settings, and parents the result to the container. Finally it adds and configures
 * a Tile component on the container. ReloadTilesFromXML clears the tilePool object's children and
 * then calls LoadFromXML for numbered file names. Floats are parsed with the invariant culture, so
 * decimals read the same on any locale.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

public class XMLUtility : MonoBehaviour {
    static string FilePath = Application.dataPath + "/Resources/TrackData/";
	public static GameObject LoadFromXML(string file) {
		// Returns null when no text asset by that name exists, which is how ReloadTilesFromXML
		// probes numbered names without raising errors.
		TextAsset xmlAsset = Resources.Load("TrackData/"+file, typeof(TextAsset)) as TextAsset;
        if (xmlAsset == null) return null;

        // Get XmlNode of Tile
        XmlDocument xmlDocument = new XmlDocument();
        // A null resolver keeps the parser from fetching external DTDs or entities referenced by
        // the text.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xmlAsset.text);
        // FirstChild is cast to an element, so the text must open directly with the root element
        // rather than an XML declaration or comment.
        XmlElement rootElement = (XmlElement)xmlDocument.FirstChild;
        GameObject tileContainer = new GameObject(rootElement.GetAttribute("name"));
        
        // tileNode may be null, since RestoreTile accepts that, but childrenNode is dereferenced
        // below, so each file needs a children element.
        XmlElement tileNode = xmlDocument.FirstChild["tile"];
        XmlElement childrenNode = xmlDocument.FirstChild["children"];

        // Restore all child objects of Tile
        foreach(XmlElement childNode in childrenNode.ChildNodes) {
			string assetName = childNode.GetAttribute("prefab");
			// For convenience since we're grabbing our prefab things through
			// Resources.Load, the thing in the body of the function does that.
			int i = assetName.IndexOf("/");
			assetName = assetName.Substring(i+1);
			i = assetName.IndexOf("/");
			assetName = assetName.Substring(i+1);
			int dot = assetName.IndexOf(".");
			assetName = assetName.Substring(0, dot);

            // The path must resolve to a GameObject prefab, because Instantiate throws when
            // Resources.Load returns null.
            GameObject childObject = Instantiate(Resources.Load(assetName, typeof(GameObject))) as GameObject;
            // The component helpers each do nothing when the prefab lacks their component or its
            // XML element, so running all of them on every child is harmless.
            RestoreTrackItem(childObject, childNode);
            RestoreObstacle(childObject, childNode);
            RestoreObstaclePlayer(childObject, childNode);
            RestoreObstacleEnemy(childObject, childNode);
            RestoreTutorialTrigger(childObject, childNode);
            // Assigning parent keeps world position, rotation and scale. The container sits at the
            // origin with identity rotation and unit scale, so the values restored above also hold
            // as local values.
            childObject.transform.parent = tileContainer.transform;

            // apply any pickup attributes
            Pickup pickup = childObject.GetComponent<Pickup>();
            XmlElement pickupNode = childNode["PickupAttributes"];
            // Applied only when both the element and the Pickup component exist. The type is
            // stored as the enum's integer, so "1" becomes ePickupType.football.
            if (pickupNode != null && pickup != null) {
                pickup.mIsRandom = bool.Parse(pickupNode.GetAttribute("isRandom"));
                pickup.mType = (ePickupType)int.Parse(pickupNode.GetAttribute("type"));
            }

            // apply any coin-line attributes
            CoinLine coinLine = childObject.GetComponent<CoinLine>();
            XmlElement coinLineNode = childNode["coinLineAttributes"];
            // This runs after RestoreTrackItem, so its snapToGround value wins over one set from
            // the trackItem element.
            if (coinLineNode != null && coinLine != null) {
                coinLine.numCoins = int.Parse(coinLineNode.GetAttribute("numCoins"));
                coinLine.snapToGround = bool.Parse(coinLineNode.GetAttribute("snapToGround"));
            }
        }
        // Restore Tile
        RestoreTile(tileContainer, tileNode);
        return tileContainer;
	}

    /// <summary>
    /// Always adds a Tile, and with a null element its fields keep their defaults. Once the element
    /// exists, minSpeed, maxSpeed and laneShiftAmount must be present, because parsing the empty
    /// string GetAttribute returns would throw. UseWhenInvulnerability and mTileSet are optional.
    /// </summary>
    public static GameObject RestoreTile(GameObject tileObject, XmlElement tileElement) {
        Tile tile = tileObject.AddComponent<Tile>();
        if (tileElement != null) {
            tile.minSpeed = float.Parse(tileElement.GetAttribute("minSpeed"), CultureInfo.InvariantCulture);
			tile.maxSpeed = float.Parse(tileElement.GetAttribute("maxSpeed"), CultureInfo.InvariantCulture);
			tile.laneShiftAmount = int.Parse(tileElement.GetAttribute("laneShiftAmount"));
            if (!string.IsNullOrEmpty(tileElement.GetAttribute("UseWhenInvulnerability")))
            {
                tile.UseWhenInvulnerability = bool.Parse(tileElement.GetAttribute("UseWhenInvulnerability"));
            }
            if (!string.IsNullOrEmpty(tileElement.GetAttribute("mTileSet")))
            {
                // Enum.Parse accepts a member name such as OpenField or a numeric string such as
                // "3", and it is case-sensitive.
                tile.mTileSet = (eTileSet)Enum.Parse(typeof(eTileSet), tileElement.GetAttribute("mTileSet"));
            }
        }
        return tileObject;
    }

	public static GameObject RestoreTrackItem(GameObject childObject, XmlElement childNode) {
		// The transform element and its position, rotation and scale children must all exist.
		XmlElement positionNode = childNode["transform"]["position"];
		XmlElement rotationNode = childNode["transform"]["rotation"];
		XmlElement scaleNode = childNode["transform"]["scale"];

		// Attributes are read by index rather than name, so x, y and z must appear in that order
		// within each element.
		Vector3 pos = new Vector3(float.Parse(positionNode.Attributes[0].Value, CultureInfo.InvariantCulture), 
		                          float.Parse(positionNode.Attributes[1].Value, CultureInfo.InvariantCulture), 
		                          float.Parse(positionNode.Attributes[2].Value, CultureInfo.InvariantCulture));
		childObject.transform.position = pos;
        childObject.name = childNode.GetAttribute("name");
        // Set before parenting, so the local angles here equal world angles at this point.
        childObject.transform.localEulerAngles = new Vector3(float.Parse(rotationNode.Attributes[0].Value, CultureInfo.InvariantCulture),
                                      float.Parse(rotationNode.Attributes[1].Value, CultureInfo.InvariantCulture),
                                      float.Parse(rotationNode.Attributes[2].Value, CultureInfo.InvariantCulture));

		childObject.transform.localScale = new Vector3(float.Parse(scaleNode.Attributes[0].Value, CultureInfo.InvariantCulture),
		                                               float.Parse(scaleNode.Attributes[1].Value, CultureInfo.InvariantCulture),
		                                               float.Parse(scaleNode.Attributes[2].Value, CultureInfo.InvariantCulture));

        if (childObject.GetComponent<TrackItem>()) {
            TrackItem trackItem = childObject.GetComponent<TrackItem>();
            // Records the same position just assigned to the transform.
            trackItem.mStartPos = pos;
            XmlElement trackItemNode = childNode["trackItem"];
            if (trackItemNode != null) {
                trackItem.mLane = int.Parse(trackItemNode.GetAttribute("mLane"));
                trackItem.mSpeed = float.Parse(trackItemNode.GetAttribute("mSpeed"), CultureInfo.InvariantCulture);
                trackItem.SpecificItem = trackItemNode.GetAttribute("SpecificItem");
            }
            // The value goes to a CoinLine, so a prefab carrying this attribute must also have a
            // CoinLine component.
            if (trackItemNode != null && !String.IsNullOrEmpty(trackItemNode.GetAttribute("snapToGround"))) {
                childObject.GetComponent<CoinLine>().snapToGround = bool.Parse(trackItemNode.GetAttribute("snapToGround"));
            }
        }
        return childObject;
	}

    public static GameObject RestoreObstacle(GameObject childObject, XmlElement childNode) {
        if (childObject.GetComponent<Obstacle>()) {
            Obstacle obstacle = childObject.GetComponent<Obstacle>();
            XmlElement node = childNode["Obstacle"];
            // Only canCollideFront is read, and only when the element exists and the attribute is
            // non-empty.
            if (node != null && (!string.IsNullOrEmpty(node.GetAttribute("canCollideFront")))) {
                obstacle.canCollideFront = bool.Parse(node.GetAttribute("canCollideFront"));
            }
        }
        return childObject;
    }
    public static GameObject RestoreObstaclePlayer(GameObject childObject, XmlElement childNode) {
        if (childObject.GetComponent<ObstaclePlayer>()) {
            ObstaclePlayer obstaclePlayer = childObject.GetComponent<ObstaclePlayer>();
            XmlElement node = childNode["ObstaclePlayer"];
            if (node != null) {
                // Once the element exists, all four attributes are required. The enum values are
                // read by member name.
                obstaclePlayer.mInitialBehaviour = (ObstaclePlayer.eBehaviour)Enum.Parse(typeof(ObstaclePlayer.eBehaviour), node.GetAttribute("mInitialBehaviour"));
                obstaclePlayer.mAttackPattern = (ObstaclePlayer.eAttackPattern)Enum.Parse(typeof(ObstaclePlayer.eAttackPattern), node.GetAttribute("mAttackPattern"));
                obstaclePlayer.mStance = (ObstaclePlayer.eStance)Enum.Parse(typeof(ObstaclePlayer.eStance), node.GetAttribute("mStance"));
                obstaclePlayer.mActDistance = float.Parse(node.GetAttribute("mActDistance"), CultureInfo.InvariantCulture);
            }
        }
        return childObject;
    }

    public static GameObject RestoreObstacleEnemy(GameObject childObject, XmlElement childNode)
    {
        if (childObject.GetComponent<ObstacleEnemy>())
        {
            ObstacleEnemy obstacleEnemy = childObject.GetComponent<ObstacleEnemy>();
            XmlElement node = childNode["ObstacleEnemy"];
            if (node != null)
            {
                // Once the element exists, all four attributes are required.
                obstacleEnemy.mSkeletonID = int.Parse(node.GetAttribute("mSkeletonID"));
                obstacleEnemy.mDistToTriggerAnim = float.Parse(node.GetAttribute("mDistToTriggerAnim"), CultureInfo.InvariantCulture);
                obstacleEnemy.mTriggerBySpeed = bool.Parse(node.GetAttribute("mTriggerBySpeed"));
                obstacleEnemy.mFlipDirection = bool.Parse(node.GetAttribute("mFlipDirection"));
            }
        }
        return childObject;
    }

    public static GameObject RestoreTutorialTrigger(GameObject childObject, XmlElement childNode)
    {
        if (childObject.GetComponent<TutorialTrigger>())
        {
            TutorialTrigger trigger = childObject.GetComponent<TutorialTrigger>();
            XmlElement node = childNode["TutorialTrigger"];
            if (node != null)
            {
                // GetAttribute returns an empty string, not null, for a missing attribute, so
                // either field may end up empty.
                trigger.mMethod = node.GetAttribute("mMethod");
                trigger.mArg = node.GetAttribute("mArg");
            }
        }
        return childObject;
    }

    public static List<GameObject> ReloadTilesFromXML() {
        // Find returns null when no active object named tilePool exists, and the scene must
        // contain one for this line to work.
        Transform parentObject = GameObject.Find("tilePool").transform;
		// Children are copied into a list before any are destroyed. Destroy takes effect at the
		// end of the frame, so the old tiles still exist while the new ones are parented.
		List<GameObject> children = new List<GameObject>();
		foreach(Transform child in parentObject) {
			children.Add(child.gameObject);
		}
		children.ForEach((child) => {
			Destroy(child);
		});

        List<String> fileNames = new List<string>() {
            "GameTile",
            "OpenField",
            "HalfTime",
            "IncludedAll",
            "InvulnerabilityTile",
            "TutorialTile",
            "LogoTile",
            "ParkingLot"
        };
        List<GameObject> tiles = new List<GameObject>();
    
        foreach(string baseName in fileNames) {
            // Probes suffixes 0 through 199 for each name, such as GameTile0 to GameTile199, which
            // makes 8 × 200 = 1600 attempts. Missing files return null and are skipped, so the
            // numbering may have gaps.
            for (int i = 0; i < 200; i++) {
                string fileName = baseName + i;
                GameObject tile = XMLUtility.LoadFromXML(fileName);
                if (tile != null) {
                    tile.transform.parent = parentObject;
					tiles.Add(tile);
                }
            }
        }
        // Holds only the newly loaded tiles, not the destroyed ones.
        return tiles;
    }
}
