/*
 * Displays one shop entry: its name, description, icon and upgrade pips. It also configures the
 * buy button's UIPurchaseShopItem with the current level, the next level, the price and
 * availability. SetShopItem applies all of these in one pass; Refresh rereads the level and price
 * from the profile and the market costs and runs it again. An item is available if it is
 * consumable or below the top upgrade level.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour {

 	public int ItemIndex;
	public string ItemName;
	public string ItemDescription;
	public int ItemPowerupLevel;
	public int ItemPrice;
	public ePowerupType ItemPowerupType;
	public string ItemIconName;
	public bool ItemConsumable = false;
	public GameObject ItemLabel;
   	public GameObject ItemIcon;
    public GameObject DescriptionLabel;
    public GameObject PowerupBar;
    public GameObject[] PowerupPips;
    public GameObject BuyButton;
    public ParticleSystem CoinSpray;
    public UILabel WalletLabel;

    // Use this for initialization
    void Start () {
	
	}

    public void SetShopItem(string name, 
        ePowerupType type, 
        string description, 
        int price, 
        int powerLevel, 
        string iconName, 
        bool consumable,
        UILabel walletLabel)
    {
        SetItemName(name);
        SetPowerupType(type);
        SetDescription(description);
        SetPrice(price);
        // Consumable must be set before the level, because SetPowerupLevel hides the pip bar for
        // consumables.
        SetConsumable(consumable);
        SetPowerupLevel(powerLevel);
        SetIcon(iconName);
        SetWalletLabel(walletLabel);
        bool available = IsItemAvailable();

        UIPurchaseShopItem purchaseButton = this.BuyButton.GetComponent<UIPurchaseShopItem>();
        // The button is told the current level and the next one, powerLevel + 1.
        purchaseButton.SetButton(type, name, powerLevel, powerLevel + 1, price, available, consumable, WalletLabel);
    }

    public void SetWalletLabel(UILabel walletLabel)
    {
        WalletLabel = walletLabel;
    }

    public void SetPowerupType(ePowerupType type)
    {
        this.ItemPowerupType = type;
    }

    public void SetPowerupType(string type)
    {
        // Enum.Parse throws if the string names no ePowerupType member.
        this.ItemPowerupType = (ePowerupType)System.Enum.Parse(typeof(ePowerupType), type);
    }

    public void SetItemName(string name)
    {
        UILabel label = this.ItemLabel.GetComponent<UILabel>();
        this.ItemName = name;
        label.text = this.ItemName;
		// The label is moved to the item's layer so that it renders with the item.
		label.gameObject.layer = this.gameObject.layer;
        label.MarkAsChanged();
    }

    public void SetDescription(string description)
    {
        UILabel label = this.DescriptionLabel.GetComponent<UILabel>();
        this.ItemDescription = description;
        label.text = this.ItemDescription;
        label.gameObject.layer = this.gameObject.layer;
        label.MarkAsChanged();
    }

    public void SetPrice(int price)
    {
    }

    public void SetIcon(string iconName)
    {
        this.ItemIconName = iconName;
        UISprite sprite = this.ItemIcon.GetComponent<UISprite>();
        sprite.spriteName = iconName;
        sprite.gameObject.layer = this.gameObject.layer;
        // MakePixelPerfect sizes the sprite to its source pixels after the new name is set.
        sprite.MakePixelPerfect();
    }

    public void SetConsumable(bool consumable)
    {
        this.ItemConsumable = consumable;
    }

    public void SetPowerupLevel(int level)
    {
        int index = 0;
        this.ItemPowerupLevel = level;
        // A negative level or a consumable item hides the pip bar instead.
        if (level >= 0 && !ItemConsumable)
        {
            if (PowerupBar != null)
                PowerupBar.SetActive(true);
            foreach(GameObject powerPip in this.PowerupPips)
            {
                UISprite pipSprite = powerPip.GetComponent<UISprite>();
                // Pips below the level are opaque and the rest are transparent; for example, level
                // 2 with five pips shows the first two.
                pipSprite.color = level > index ? new Color(1, 1, 1) : new Color(1, 1, 1, 0);
                pipSprite.gameObject.layer = this.gameObject.layer;
                ++index;
            }
        }
        else
        {
            if(this.PowerupBar != null)
                this.PowerupBar.SetActive(false);
        }
    }

    public void Refresh(){
        // Upgrades are priced by the current level, consumables by their type.
        int curLevel = Game.profile.GetPowerupLevel(this.ItemPowerupType);
		var price = MarketCost.GetUpgradePowerUpCost(curLevel);
		if (ItemConsumable) {
			price = MarketCost.GetConsumablePowerUpCost(ItemPowerupType);
		}
        bool available = this.IsItemAvailable();
        this.SetShopItem(this.ItemName, this.ItemPowerupType, this.ItemDescription, price, curLevel, this.ItemIconName, this.ItemConsumable, WalletLabel);

        UIPurchaseShopItem purchaseButton = this.BuyButton.GetComponent<UIPurchaseShopItem>();
        if(purchaseButton != null){
            purchaseButton.SetButton(this.ItemPowerupType, this.ItemName, curLevel, curLevel + 1, price, available, ItemConsumable, WalletLabel);
        }
        
        
    }

    public bool IsItemAvailable(){
        int curLevel = Game.profile.GetPowerupLevel(this.ItemPowerupType);
        bool available;
        if (ItemConsumable)
        {
            available = true;
        }
        else 
        {
            // Non-consumables stay available only below the maximum minus one. For example, with a
            // maximum of 5, levels 0 to 3 are available and level 4 is not.
            available = curLevel < Game.profile.GetMaxPowerupLevel() - 1;
        }
        return available;
    }

    // Update is called once per frame
    void Update () {
    }
}
