/*
 * Shows one crafting material as a storage slot with an owned/required label, green when enough is
 * owned and red otherwise; Active shows or hides the GameObject.
 */
using Inventory.Models;
using Inventory.UIControler;
using UnityEngine;
using UnityEngine.UI;

public class MaterialItemUi : MonoBehaviour
{
    [SerializeField] private Text _textValue;
    [SerializeField] private StorageSlotUi slotUi;
    private bool _active;
    int itemValue;
    int receiptValue;
    public bool Active
    {
        get => _active;
        set
        {
            _active = value;
            gameObject.SetActive(_active);
        }
    }

    public void RefreshUi(BaseItem item, int receiptValue)
    {
        slotUi.Item = item;
        itemValue = item.ItemValue;
        // With ItemValue 3 and receiptValue 5, the label reads 3/5 in red.
        _textValue.text = $"{itemValue}/{receiptValue}";
        if (itemValue >= receiptValue)
        {
            _textValue.color = Color.green;
        }
        else
        {
            _textValue.color = Color.red;
        }
    }

}
