/*
 * Hands each product entry under the root its TypeProduct, matching children to enum values by
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewStore : MonoBehaviour
{
    [SerializeField] private Transform  _rootOfProductList;

    // define : 제품 인덱스 순서 (서버의 TypeProduct와 일치)
    private string[] _purductList = new string[] { "CHIP_700M", "CHIP_250M", "CHIP_100M", "CHIP_20M", "CHIP_5M", "CHIP_500K",
        "GEM_200", "GEM_70", "GEM_11" };
    private List<ProductTemplet> _productList = new List<ProductTemplet>();

    private void Awake()
    {
        for (int i = 0; i < _rootOfProductList.childCount; i++)
        {
            // Children are collected in sibling order, so the hierarchy order decides which
            // product each entry gets.
            _productList.Add(_rootOfProductList.GetChild(i).GetComponent<ProductTemplet>());
        }

        int j = 0;

        // Enum.GetValues returns values sorted by their underlying value, so child i gets the i-th
        // TypeProduct. The loop stops once every child has a type; extra enum values are left out.
        foreach (TypeProduct productType in System.Enum.GetValues(typeof(TypeProduct)))
        {
            _productList[j++].ProductType = productType;
            if (j == _productList.Count)
                break;
        }
    }
}
