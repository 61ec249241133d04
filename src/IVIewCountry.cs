/*
 * View contract that refreshes its whole display from a list of CountryVO entries.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IVIewCountry
{
	void RefreshViewAll(List<CountryVO> countryList);
}
