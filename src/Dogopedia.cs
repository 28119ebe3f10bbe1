/*
 * Enumerations for the dog encyclopedia data: DogRace names every breed a dog can be, and DogSize
 * splits dogs into big and small.
 */
using UnityEngine;

#region Doggopedia Data
/// <summary>
/// Members take implicit values in declaration order from none = 0, so inserting a breed before
/// Mutt shifts every later value and any stored integer, while a member added after None would get
/// value 1 and duplicate AfghanHound.
/// </summary>
public enum DogRace
{
    none,
    AfghanHound,
    AkitaInu,
    AlaskanMalamute,
    ArgentineDogo,
    Basenji,
    BassetHound,
    Beagle,
    Bloodhound,
    Borzoi,
    BorderCollie,
    BorderTerrier,
    BostonTerrier,
    Boxer,
    Bulldog,
    BullTerrier,
    Chippiparai,
    ChowChow,
    CockerSpaniel,
    Collie,
    Corgi,
    Dachshund,
    Dalmatian,
    DobermanPinscher,
    EnglishMastiff,
    EnglishSheepdog,
    FoxTerrier,
    GermanShepherd,
    GoldenRetriever,
    GreatDane,
    Greyhound,
    Husky,
    IrishSetter,
    Komondor,
    Labrador,
    Maltese,
    Newfoundler,
    OldEnglishSheepdog,
    Pitbull,
    Pomeranian,
    Poodle,
    Pug,
    Puli,
    Rottweiler,
    RussellTerrier,
    Samoyed,
    Schnauzer,
    SharPei,
    ShibaInu,
    ShihTzu,
    SiberianHusky,
    StBernard,
    TibetanMastiff,
    Weimaraner,
    Wolf,
    YorkshireTerrier,
    TJuan,
    Chihuahua,
    BelgianTervulen,
    CaneCorso,
    BichonFrise,
    PullDog,
    PumiDog,
    Whippet,
    TKilla,
    IbizanHound,
    Barbet,
    Xoloitzcuintle,
    Mutt,
    None = none,
}
public enum DogSize
{
    big,
    small,
}
#endregion
