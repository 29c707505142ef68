/*
 * Wires seven child buttons named "1" to "7" to SDK.Payment, each with its own id and label
 * string, and a "close" button that deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayTest : MonoBehaviour
{
    void Start()
    {
        // transform.Find returns null for a missing child name, so every named child must exist or
        // Start throws on GetComponent.
        transform.Find("1").GetComponent<Button>().onClick.AddListener(() => { SDK.Payment(1, "充值一元"); });
        transform.Find("2").GetComponent<Button>().onClick.AddListener(() => { SDK.Payment(2, "充值5元"); });
        transform.Find("3").GetComponent<Button>().onClick.AddListener(() => { SDK.Payment(3, "充值10元"); });
        transform.Find("4").GetComponent<Button>().onClick.AddListener(() => { SDK.Payment(4, "充值30元"); });
        transform.Find("5").GetComponent<Button>().onClick.AddListener(() => { SDK.Payment(5, "充值50元"); });
        transform.Find("6").GetComponent<Button>().onClick.AddListener(() => { SDK.Payment(6, "充值100元"); });
        transform.Find("7").GetComponent<Button>().onClick.AddListener(() => { SDK.Payment(7, "解锁关卡"); });
        transform.Find("close").GetComponent<Button>().onClick.AddListener(() => { gameObject.SetActive(false); });
    }
}
