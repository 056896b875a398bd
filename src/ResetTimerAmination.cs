using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// Snaps the dragged content to whole 190-unit cards and chooses the next card for automatic
/// scrolling.
/// </summary>
public class ResetTimerAmination : EventTrigger
{
		public override void OnDrag (PointerEventData data)
		{
		if (!contentController.Instance) { //когда loby релоадится, contentController в этот момент разрушен, но OnDrag вызывается
			return; 
		}
				contentController.Instance.timer = 0;//обнуляем таймер
				contentController.Instance.positionYContent = (int)contentController.Instance.content.GetComponent<RectTransform> ().transform.localPosition.y; //Получение текцщей позиции контента
		}
	

		public override void OnEndDrag (PointerEventData eventData)
		{
		if (!contentController.Instance) {  
				return;
		}
		// For y=430 the remainder is 50, so the content snaps to 380. For y=500 it is 120, so it
		// snaps to 570. C# % keeps the sign, so y=-50 gives -50 and snaps to 0.
		int ost = (int)contentController.Instance.content.GetComponent<RectTransform> ().transform.localPosition.y % 190; //По остатку и позиции поймем в какую сторону сдвинулся наш контейнер
				if (ost > 95) { //Если сдвиг произошел больше чем на пол карты, то двигаем в большу сторону уменьшая остаток после деления.
						contentController.Instance.content.GetComponent<RectTransform> ().transform.localPosition =
                                                new Vector3 (0, (int)contentController.Instance.content.transform.localPosition.y + (190 - ost), 0); 

						contentController.Instance.positionYContent = (int)contentController.Instance.content.GetComponent<RectTransform> ().transform.localPosition.y; //Получение текцшей позиции контента
				} else { // Cдвиг не больше чем на пол карты, то сдвигаем в меньшую сторону на остаток после деления
						contentController.Instance.content.GetComponent<RectTransform> ().transform.localPosition =
                                                new Vector3 (0, (int)contentController.Instance.content.transform.localPosition.y - ost, 0); 

						contentController.Instance.positionYContent = (int)contentController.Instance.content.GetComponent<RectTransform> ().transform.localPosition.y; //Получение текцшей позиции контента
				}
				contentController.Instance.nextNumber = contentController.Instance.positionYContent;

				if (contentController.Instance.down) { /// если вниз, то проверяем если картинка движется в сторону последней картинки, для того чтобы дальше снизу сдвинуть только на один вверх. 

						// With countImage 5 the last card sits at 760. From there 950 >= 950, so
						// the direction reverses and the next target is 570.
						if (contentController.Instance.nextNumber + 190 >= contentController.Instance.countImage * 190) { //Если следюущий номер будет за рамками или даже если будет последним, то меняем направление и сдвигаем на один вверх.
								contentController.Instance.down = false;
								contentController.Instance.nextNumber -= 190;
						} else { //Иначе спускаем на → следующий
								contentController.Instance.nextNumber += 190;
						}
				} else {
						// At or above the first card, only the direction flips, and nextNumber
						// stays at the current position.
						if (contentController.Instance.positionYContent <= 0) { // если вверх, то проверяем если картинка движется в сторону первой картинки, для того чтобы дальше сверху сдвинуть только на один вниз. 
								contentController.Instance.down = true;

						} else if (contentController.Instance.nextNumber - 190 <= -190) { // если картина сдвигается к первой картине, то меняем направление и следующим номером ставим следующий вниз
								contentController.Instance.down = true;
								contentController.Instance.nextNumber += 190;
						} else {
								contentController.Instance.nextNumber -= 190; //Простой переход на следующий номер вверх
						}
				}
		}
}
