/*
 * Runs one opponent's turn and keeps that opponent's herd. FactDropDices rolls both dice through
 * Prime and may swap in scripted tutorial results. WorkWithDrop then animates the faces and
 * applies predators, breeding and double rolls to animalsList. UpdateCounters pushes the counts to
 * the UI and checks for a win. Control then passes either to the next opponent or back to the
 * player. The dog flags link BuyDog and PredatorComing: a bought dog absorbs one predator roll
 * instead of the herd losing animals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Found through GetComponent, so it expects an enemyAI on the same object and a mainscript on the
/// main camera.
/// </summary>
public class enemyMainscript : MonoBehaviour
{
    public dice dice1;
    public dice dice2;
    public animalsCounters Animals;
    public GameObject Dogs;
    /// <summary>
    /// isDog1 guards against the fox and uses Dogs child 0; isDog2 guards against the bear and uses
    /// child 1.
    /// </summary>
    public bool isDog1, isDog2;
    public mainscript Prime;
    public GameObject progressBar;
    public Transform forNewAnimal;
    /// <summary>
    /// Built in Start in the same order as Prime.animalsList, so Prime.GetAnimalId and the fixed
    /// indexes used below address this list too.
    /// </summary>
    public List<Animal> animalsList = new List<Animal>();
    /// <summary>
    /// Optional; when null, predator handling skips its animations and the delayed sounds.
    /// </summary>
    [SerializeField] private MovingAnimalsHelper MovePets;
    private enemyAI currentAI;

    /// <summary>
    /// Copies each animal's name and exchange cost from Prime, with every count starting at zero.
    /// </summary>
    private void Start()
    {
        currentAI = GetComponent<enemyAI>();
        Prime = Camera.main.GetComponent<mainscript>();
        for (int i = 0; i < Prime.animalsList.Count; i++)
        {
            Animal newAn = new Animal();
            newAn.name = Prime.animalsList[i].name;
            newAn.count = 0;
            newAn.exchangeCost = Prime.animalsList[i].exchangeCost;
            animalsList.Add(newAn);
        }
    }

    /// <summary>
    /// Merges the two matching dice faces into one animal, then flies it to its counter.
    /// </summary>
    IEnumerator DoubleDiceIntegration(dice _dice1, dice _dice2)
    {
        int _id1 = 0, _id2 = 0;
        // Scans face indexes together and stops at the second die's active face, so the first
        // die's index comes only from faces up to that point.
        for (int t = 0; t < _dice1.variants.Count; t++)
        {
            if (_dice1.variants[t].gameObject.activeSelf)
            {
                _id1 = t;
            }

            if (_dice2.variants[t].gameObject.activeSelf)
            {
                _id2 = t;
                break;
            }
        }

        GameObject animal1 = Instantiate(_dice1.variants[_id1].gameObject,
            _dice1.variants[_id1].transform.position, _dice1.variants[_id1].transform.rotation,
            forNewAnimal);
        GameObject animal2 = Instantiate(_dice2.variants[_id2].gameObject,
            _dice2.variants[_id2].transform.position, _dice2.variants[_id2].transform.rotation,
            forNewAnimal);

        // Both values scale with animationSpeedModifier. At 1 the merge lasts 0.6 s over 20 steps,
        // so each step waits 0.03 s.
        float _timer = 0.6f * varsGlob.animationSpeedModifier;
        int steps = (int) (20 * varsGlob.animationSpeedModifier);
        Vector3 yUp = new Vector3(0, animal1.transform.position.y + 50, 0);

        // Speed is half the distance to the meeting point above the second copy, divided by the
        // duration. Each step moves speed/steps, so each copy covers roughly its half.
        float speed = Mathf.Abs(Vector3.Distance(animal1.transform.position,
                          new Vector3(animal2.transform.position.x, yUp.y, 0)) / 2) / _timer;
        // The copies chase each other's current x at a height 50 units up, and the loop ends once
        // their x values are equal.
        while (animal1.transform.position.x != animal2.transform.position.x)
        {
            animal1.transform.position = Vector3.MoveTowards(animal1.transform.position,
                new Vector3(animal2.transform.position.x, yUp.y, 0), speed / steps);
            animal2.transform.position = Vector3.MoveTowards(animal2.transform.position,
                new Vector3(animal1.transform.position.x, yUp.y, 0), speed / steps);
            yield return new WaitForSeconds(_timer / steps);
        }

        Destroy(animal2);

        // The last 7 characters are dropped to remove the "(Clone)" suffix that Instantiate adds,
        // and the name is lowercased to match the counter ids.
        StartCoroutine(Prime.FlyAnimalToPlace(animal1,
            Animals.counters[
                    Animals.GetId(animal1.name.Substring(0, animal1.name.Length - 7).ToLower())]
                .transform.parent.Find("Image").GetComponent<RectTransform>().position));

        Destroy(animal1);
    }

    /// <summary>
    /// Resolves a finished roll. It handles a double, predators and breeding, waits for the
    /// animations, then updates counts and starts the progress-bar recount.
    /// </summary>
    public IEnumerator WorkWithDrop(string Drop1, string Drop2)
    {
        bool trueDrop1 = false;
        bool trueDrop2 = false;
        bool doubleDrop = false;

        // Ends any rolling animation still running on the dice before the rolled faces are shown.
        dice1.StopAllCoroutines();
        dice2.StopAllCoroutines();

        dice1.ShowCreature(Drop1);
        dice2.ShowCreature(Drop2);

        // A double takes the merge path only, with no predator check and no owned-count check. It
        // breeds later through AddAnimal with the double flag.
        if (Drop1 == Drop2)
        {
            StartCoroutine(dice1.ZoomDrop());
            StartCoroutine(dice2.ZoomDrop());
            StartCoroutine(DoubleDiceIntegration(dice1, dice2));
            doubleDrop = true;
        }
        else
        {
            // Predators are handled before the breeding checks. An animal whose count a predator
            // has just zeroed in this roll therefore fails the count check and does not breed.
            if (Prime.IsItPredator(Drop1))
            {
                PredatorComing(Drop1);
            }

            if (Prime.IsItPredator(Drop2))
            {
                PredatorComing(Drop2);
            }

            if (!Prime.IsItPredator(Drop1))
            {
                // A single non-predator face breeds only if at least one of that animal is already
                // owned.
                if (animalsList[Prime.GetAnimalId(Drop1)].count != 0)
                {
                    StartCoroutine(dice1.ZoomDrop());
                    trueDrop1 = true;
                }
            }

            if (!Prime.IsItPredator(Drop2))
            {
                if (animalsList[Prime.GetAnimalId(Drop2)].count != 0)
                {
                    StartCoroutine(dice2.ZoomDrop());
                    trueDrop2 = true;
                }
            }
        }

        if (trueDrop1 || trueDrop2)
        {
            // The waits let the zoom play before the fly-to-counter animation, and let the flight
            // finish before the count changes.
            yield return new WaitForSeconds(0.2f * varsGlob.animationSpeedModifier);
            if (trueDrop1)
            {
                StartCoroutine(dice1.FlyAnimalToPlace(Animals.counters[Animals.GetId(Drop1)].transform
                    .parent.Find("Image").GetComponent<RectTransform>().position));
            }

            if (trueDrop2)
            {
                StartCoroutine(dice2.FlyAnimalToPlace(Animals.counters[Animals.GetId(Drop2)].transform
                    .parent.Find("Image").GetComponent<RectTransform>().position));
            }

            yield return new WaitForSeconds(0.3f * varsGlob.animationSpeedModifier);
            if (trueDrop1)
            {
                AddAnimal(Drop1, false);
            }

            if (trueDrop2)
            {
                AddAnimal(Drop2, false);
            }
        }

        if (doubleDrop)
        {
            yield return new WaitForSeconds(0.5f * varsGlob.animationSpeedModifier);
            AddAnimal(Drop1, true);
        }

        // Runs on every path, including a roll that changed nothing, so the UI and the win check
        // always follow the roll.
        UpdateCounters();
        progressBar.GetComponent<progressBarScript>().StartRecount();
    }

    public void UpdateCounters()
    {
        // Sets each counter by animal name, then checks for a win. Every caller that changes
        // counts therefore also triggers the win test.
        for (int i = 0; i < animalsList.Count; i++)
        {
            Animals.SetAnimalCount(animalsList[i].name, animalsList[i].count);
        }

        CheckWon();
    }

    private void CheckWon()
    {
        // Prime judges the whole herd; on success it is told of the win with the argument false.
        if (Prime.WasIWon(animalsList))
        {
            Prime.ImWinner(false);
        }
    }

    public void HideDrops()
    {
        dice1.HideDrop();
        dice2.HideDrop();
    }

    public void PlayNextEnemy()
    {
        // Advances Prime's opponent index before asking Prime to play that opponent.
        Prime._next_enemy = Prime._next_enemy + 1;
        Prime.PlayTheEnemy();
    }

    /// <summary>
    /// Dog 1 costs one goat and dog 2 costs one horse. With too few of that animal nothing changes
    /// except the counter refresh.
    /// </summary>
    public void BuyDog(int which)
    {
        if (which == 1)
        {
            if (animalsList[Prime.GetAnimalId("goat")].count >= 1)
            {
                animalsList[Prime.GetAnimalId("goat")].count--;
                // Each dog slot swaps its "none" image and background for the owned ones.
                Dogs.transform.GetChild(0).Find("Image").gameObject.SetActive(true);
                Dogs.transform.GetChild(0).Find("Image_none").gameObject.SetActive(false);
                Dogs.transform.GetChild(0).Find("back").gameObject.SetActive(true);
                Dogs.transform.GetChild(0).Find("back_none").gameObject.SetActive(false);
                isDog1 = true;
                StartCoroutine(Prime.RecountProgressBar(progressBar.GetComponent<Slider>(), gameObject, 2f));
            }
        }

        if (which == 2)
        {
            if (animalsList[Prime.GetAnimalId("horse")].count >= 1)
            {
                animalsList[Prime.GetAnimalId("horse")].count--;
                Dogs.transform.GetChild(1).Find("Image").gameObject.SetActive(true);
                Dogs.transform.GetChild(1).Find("Image_none").gameObject.SetActive(false);
                Dogs.transform.GetChild(1).Find("back").gameObject.SetActive(true);
                Dogs.transform.GetChild(1).Find("back_none").gameObject.SetActive(false);
                isDog2 = true;
                StartCoroutine(Prime.RecountProgressBar(progressBar.GetComponent<Slider>(), gameObject, 2f));
            }
        }

        UpdateCounters();
    }

    /// <summary>
    /// Trades a number of the next lower animal for one of the requested animal. The number is read
    /// from Prime.animalsList at a fixed index: 0 for goat, 1 for pig, 2 for horse, 3 for cow.
    /// </summary>
    public void ExchangeAnimal(string _on_which)
    {
        int XChangeSumm = 0;
        string SummOf = string.Empty;

        if (_on_which == "goat")
        {
            XChangeSumm = Prime.animalsList[0].exchangeCost;
            SummOf = "bird";
        }

        if (_on_which == "pig")
        {
            XChangeSumm = Prime.animalsList[1].exchangeCost;
            SummOf = "goat";
        }

        if (_on_which == "horse")
        {
            XChangeSumm = Prime.animalsList[2].exchangeCost;
            SummOf = "pig";
        }

        if (_on_which == "cow")
        {
            XChangeSumm = Prime.animalsList[3].exchangeCost;
            SummOf = "horse";
        }

        // For example, if the index-0 cost is 6 and 8 birds are owned, a goat exchange leaves 2
        // birds and adds one goat. With 5 birds nothing happens.
        if (animalsList[Prime.GetAnimalId(SummOf)].count >= XChangeSumm)
        {
            animalsList[Prime.GetAnimalId(SummOf)].count -= XChangeSumm;
            animalsList[Prime.GetAnimalId(_on_which)].count += 1;
            UpdateCounters();
        }
    }

    /// <summary>
    /// The high laugh and ouch stay silent while a tutorial exists and is unfinished; the low
    /// sounds always play.
    /// </summary>
    private void SoundHighLaugh()
    {
        if (Tutorial.Instance == null || Tutorial.Instance.tutorCompleted)
        SoundController.instanse.Play_high_laugh();
    }

    private void SoundLowLaugh()
    {
        SoundController.instanse.Play_low_laugh();
    }

    private void SoundHighOuch()
    {
        if (Tutorial.Instance == null || Tutorial.Instance.tutorCompleted)
            SoundController.instanse.Play_high_ouch();
    }

    private void SoundLowOuch()
    {
        SoundController.instanse.Play_low_ouch();
    }

    /// <summary>
    /// A fox or bear first takes the matching dog, showing a cross and the "ouch" animation. With
    /// no dog it zeroes fixed herd slots: 0 and 1 for the fox, 2 to 4 for the bear.
    /// </summary>
    private void PredatorComing(string _id)
    {
        if (_id == "fox")
        {
            if (isDog1)
            {
                isDog1 = false;
                Dogs.transform.GetChild(0).Find("Image").gameObject.SetActive(false);
                Dogs.transform.GetChild(0).Find("Image_none").gameObject.SetActive(true);
                Dogs.transform.GetChild(0).Find("back").gameObject.SetActive(false);
                Dogs.transform.GetChild(0).Find("back_none").gameObject.SetActive(true);
                StartCoroutine(Animals.ShowCross(Dogs.transform.GetChild(0).Find("cross").gameObject));
                if (MovePets != null)
                {
                    MovePets.AnimateObject(2);
                    Invoke("SoundHighOuch", 0.5f);
                }
            }
            else
            {
                animalsList[0].count = 0;
                animalsList[1].count = 0;

                // Shows the fourth tutorial message the first time the fox takes the herd while
                // that tutorial step is still incomplete.
                if (Tutorial.Instance != null && Tutorial.Instance.progress.tutorial[3] == false)
                {
                    StartCoroutine(Tutorial.Instance.ShowMessage_04());
                }

                if (MovePets != null)
                {
                    MovePets.AnimateObject(0);
                    Invoke("SoundHighLaugh", 0.15f);
                }
            }
        }

        if (_id == "bear")
        {
            if (isDog2)
            {
                isDog2 = false;
                Dogs.transform.GetChild(1).Find("Image").gameObject.SetActive(false);
                Dogs.transform.GetChild(1).Find("Image_none").gameObject.SetActive(true);
                Dogs.transform.GetChild(1).Find("back").gameObject.SetActive(false);
                Dogs.transform.GetChild(1).Find("back_none").gameObject.SetActive(true);
                StartCoroutine(Animals.ShowCross(Dogs.transform.GetChild(1).Find("cross").gameObject));

                if (MovePets != null)
                {
                    MovePets.AnimateObject(3);
                    Invoke("SoundLowOuch", 0.5f);
                }
            }
            else
            {
                animalsList[2].count = 0;
                animalsList[3].count = 0;
                animalsList[4].count = 0;

                if (MovePets != null)
                {
                    MovePets.AnimateObject(1);
                    Invoke("SoundLowLaugh", 0.15f);
                }
            }
        }
    }

    /// <summary>
    /// Clears both guards and hides each whole dog slot object, unlike predator handling, which
    /// only swaps the images inside it.
    /// </summary>
    public void ClearDogs()
    {
        isDog1 = false;
        isDog2 = false;
        Dogs.transform.GetChild(0).gameObject.SetActive(false);
        Dogs.transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds floor((count + inc) / 2), with inc 2 for a double. For example, 3 owned with a single
    /// gives +2 (5 total), and 0 owned with a double gives +1.
    /// </summary>
    private void AddAnimal(string _id, bool _double)
    {
        int inc = 1;
        if (_double)
        {
            inc += 1;
        }

        // The integer division already rounds down, so FloorToInt receives a whole number.
        animalsList[Prime.GetAnimalId(_id)].count += Mathf.FloorToInt((animalsList[Prime.GetAnimalId(_id)].count + inc) /
                                                                      2);
    }

    public void DropDices()
    {
        StartCoroutine(FactDropDices());
    }

    /// <summary>
    /// Rolls both dice and applies tutorial overrides. After the roll delay it starts WorkWithDrop
    /// without waiting for it, then schedules the hand-off.
    /// </summary>
    IEnumerator FactDropDices()
    {
        // The first result is passed when rolling the second die.
        string drop1 = Prime.GetDiceSide(dice1, animalsList, string.Empty),
            drop2 = Prime.GetDiceSide(dice2, animalsList, drop1);

        if (Tutorial.Instance != null)
        {
            // Tutorial script: before step 2 the roll is a double bird, before step 3 it is fox
            // and goat. Once step 6 is done, an opponent past half its needed score rolls fox and
            // bear.
            if(!Tutorial.Instance.progress.tutorial[2])
            {
                drop1 = "bird";
                drop2 = "bird";
            }
            else if (!Tutorial.Instance.progress.tutorial[3])
            {
                drop1 = "fox";
                drop2 = "goat";
            }
            else
            if (Tutorial.Instance.progress.tutorial[6] && (float)currentAI.totalHaveScores() / currentAI.totalNeedScores() > 0.5f)
            {
                drop2 = "bear";
                drop1 = "fox";
            }
        }

        SoundController.instanse.Play_dices();
        StartCoroutine(dice1.SetDrop(drop1));
        StartCoroutine(dice2.SetDrop(drop2));

        yield return new WaitForSeconds(0.6f * varsGlob.animationSpeedModifier);
        StartCoroutine(WorkWithDrop(drop1, drop2));

        // After the last opponent in Prime.enemyAIplayer, control returns to the player by
        // re-enabling the roll and the play button; otherwise the next opponent is scheduled.
        if (Prime._next_enemy == Prime.enemyAIplayer.Count - 1)
        {
            SetFrameActive(false);
            // This HideDrops delay is a fixed second, while the wait below is scaled by
            // animationSpeedModifier.
            Invoke("HideDrops", 1f);
            yield return new WaitForSeconds(1f * varsGlob.animationSpeedModifier);
            Prime.canDropDices = true;
            Prime.ShowHidePlayButton(true);
        }
        else
        {
            Invoke("HideDrops", 1f * varsGlob.animationSpeedModifier);
            SetFrameActive(false);
            // The next opponent starts 2 s after the roll (scaled), after the dice are hidden at 1
            // s (scaled).
            Invoke("PlayNextEnemy", 2f * varsGlob.animationSpeedModifier);
        }
    }

    public void SetFrameActive(bool _on)
    {
        // The frame is looked up by name as a child of forNewAnimal's parent.
        GameObject frame = forNewAnimal.parent.Find("activeFrame").gameObject;
        if (frame != null)
        {
            frame.SetActive(_on);
        }
    }
}
