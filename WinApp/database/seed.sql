-- The rows the program expects in a new database: the main drugstore (id 1, DataConfirmationPage's
-- DEFAULT_DRUGSTORE_ID) and its sender (CurrentDrugstore reads Sender(1)), both still empty, so that
-- the first start runs the first-run wizard. Also the manufacturer "Outros", which the agency import
-- gives the chemicals it brings. Run after the schema (CaldazoPsicotropicosLib/database/
-- psicotropicos.sql) on a new database, where the first identity value is 1.
INSERT INTO COMPANY (NAME, COMPANY_TYPE, CNPJ) VALUES ('', 1, '');
INSERT INTO DRUGSTORE (COMPANY_ID) VALUES (1);
INSERT INTO SENDER (COMPANY_ID, EMAIL, CPF, PWD, TYPE, IS_FORM_FILLED, IS_LOGIN_USED) VALUES (1, '', '', '', 0, 0, 0);
INSERT INTO MANUFACTURE (NAME) VALUES ('Outros');
COMMIT;
