// The reward grade check names the card grade CARD_GRADE: it is MB_CARD_GRADE, which holds UNIQUE_3.
global using CARD_GRADE = MB_CARD_GRADE;
