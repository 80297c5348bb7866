/*
 * Declares a UI controller that adds no members to UIBaseObjectController.
 */
using CaltaDex.AdvSystem;
using CaltaDex.Backlog;
using CaltaDex.ConfigSystem;
using CaltaDex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace CaltaDex.UI
{
	public class PMovieController : UIBaseObjectController
	{	
	
	}
}
