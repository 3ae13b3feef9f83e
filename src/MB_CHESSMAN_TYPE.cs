// The chessman user type has one enum, MB_USER_TYPE; the code also names it MB_CHESSMAN_TYPE.
global using MB_CHESSMAN_TYPE = MB_USER_TYPE;
