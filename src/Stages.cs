/*
 * Lists the four stages: morning, cleaning, afternoon and home.
 */
using UnityEngine;

public enum Stages { STAGE_MORNING, STAGE_CLEANING, STAGE_AFTERNOON, STAGE_HOME }
