-- The example's rows, run after the DB_Directory schema.
INSERT INTO DatabaseDirectory VALUES ('8f2a0c1e-5b7d-4e61-9a3f-0d4c2b6e7a11', 7.5, 2.5, 7.5, 2.5, 1);
INSERT INTO DatabaseDirectory VALUES ('c3e9b4d2-1f6a-4b8c-8d2e-7a5f9c0b3e22', 7.4, 2.4, 7.4, 2.4, 0);
INSERT INTO DocumentTypeStorage VALUES ('Factura', 'DB_Invoices');
INSERT INTO DocumentTypeStorage VALUES ('Nomina', 'DB_Payroll');
INSERT INTO DocumentTypeStorage VALUES ('Retencion', 'DB_Withholdings');
GO
